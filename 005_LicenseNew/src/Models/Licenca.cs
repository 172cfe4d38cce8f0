/*
 * Models the decrypted license JSON that LicenseManager deserializes and checks: identity, dates
 * as strings, server binding, and the nested system, client and module lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

#nullable disable
namespace LicenseNew.Models
{
    public class Licenca
    {
        public int id_Licenca { get; set; }

        public int id_Sistema { get; set; }

        public int id_Cliente { get; set; }

        /// <summary>
        /// IsValid requires this to equal the license number that was used to decrypt.
        /// </summary>
        public string dsc_NumeroLicenca { get; set; }

        public string dt_Criacao { get; set; }

        public string dt_Validade { get; set; }

        public string dsc_Observacao { get; set; }

        public string dt_Atualizacao { get; set; }

        public int ind_Status { get; set; }

        public int ind_Locacao { get; set; }

        /// <summary>
        /// Compared with Server.GetHash output or with the wildcard value that accepts any server.
        /// </summary>
        public string dsc_IdServidor { get; set; }

        public Sistema sistema { get; set; }

        public Cliente cliente { get; set; }

        public List<Modulo> modulos { get; set; }

        /// <summary>
        /// Serializes the object back to JSON, including nested objects.
        /// </summary>
        public override string ToString() => JsonConvert.SerializeObject((object) this);
    }
}
