/*
 * Describes the licensed system.
 */
#nullable enable
namespace LicenseNew.Models
{
    public class Sistema
    {
        public int id_Sistema { get; set; }

        public string? dsc_CodigoFuncional { get; set; }

        /// <summary>
        /// IsValid compares this with a fixed system name, and the comparison is case-sensitive.
        /// </summary>
        public string? dsc_NomeSistema { get; set; }

        public string? dsc_Observacao { get; set; }

        public string? dsc_Versao { get; set; }

        public string? dt_Cadastro { get; set; }

        public string? dt_Atualizacao { get; set; }

        public int ind_Status { get; set; }
    }
}
