/*
 * Stores one document for a person, keyed by a document-configuration id and the person's PIN,
 * with a document number and an expiry value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class PessoaDocumento : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_PessoaDocumento { get; private set; }

        [Required]
        [ForeignKey("id_DocumentoConfig")]
        [Display(Name = "DocumentoConfig")]
        public int id_DocumentoConfig { get; private set; }

        [Required]
        [ForeignKey("PIN")]
        [StringLength(20)]
        public string PIN { get; private set; }

        [Display(Name = "NumDocumento")]
        [StringLength(100)]
        public string dsc_NumDocumento { get; private set; }

        /// <summary>
        /// Expiry is free text of up to 20 characters, not a DateTime, so comparing or sorting by
        /// date depends on how callers format it.
        /// </summary>
        [Display(Name = "Validade")]
        [StringLength(20)]
        public string dt_Validade { get; private set; }

        public virtual Pessoa Pessoa { get; set; }
        public virtual DocumentoConfig DocumentoConfig { get; set; }

        /// <summary>
        /// Assigns the values as given. Nothing checks the expiry text or the number, and the id
        /// stays 0.
        /// </summary>
        public static PessoaDocumento Create(int id_DocumentoConfig, string PIN, string dsc_NumDocumento, string dt_Validade) 
        {
            return new PessoaDocumento 
            { 
                id_DocumentoConfig = id_DocumentoConfig,
                PIN = PIN,
                dsc_NumDocumento = dsc_NumDocumento,
                dt_Validade = dt_Validade
            };
        }

        public PessoaDocumento() { }
    }
}
