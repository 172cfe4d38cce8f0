/*
 * Holds the value of one license parameter, as text in dsc_Valor.
 */
#nullable enable
namespace LicenseNew.Models
{
    public class Valor
    {
        public int id_Valor { get; set; }

        public int id_Parametro { get; set; }

        public int id_Licenca { get; set; }

        public string? dsc_Valor { get; set; }

        public string? dt_Cadastro { get; set; }

        public string? dt_Atualizacao { get; set; }
    }
}
