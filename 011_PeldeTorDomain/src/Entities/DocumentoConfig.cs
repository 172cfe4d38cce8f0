/*
 * Describes one document type: a code, its name, the label to show, an optional validation string
 * with its message, and an optional validity flag with its own message. It also lists the
 * PessoaDocumento rows of that type. The class declares no factory or update method, and every
 * mapped setter is private, so other classes cannot change these values.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class DocumentoConfig : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_DocumentoConfig { get; private set; }

        [Display(Name = "CodigoFuncional")]
        [StringLength(20)]
        public string dsc_CodigoFuncional { get; private set; }

        [Display(Name = "Documento")]
        [StringLength(200)]
        public string dsc_Documento { get; private set; }

        [Display(Name = "Label")]
        [StringLength(200)]
        public string dsc_Label { get; private set; }

        /// <summary>
        /// Unlike the other text columns here, it has no StringLength attribute, so no length limit
        /// is declared for it.
        /// </summary>
        [Display(Name = "Validacao")]
        public string? dsc_Validacao { get; private set; }

        [Display(Name = "ValidacaoMensagem")]
        [StringLength(200)]
        public string? dsc_ValidacaoMensagem { get; private set; }

        [Display(Name = "Validade")]
        public short? ind_Validade { get; private set; }

        [Display(Name = "ValidadeMensagem")]
        [StringLength(200)]
        public string? dsc_ValidadeMensagem { get; private set; }

        public virtual IList<PessoaDocumento> Documentos { get; set; }
    }
}
