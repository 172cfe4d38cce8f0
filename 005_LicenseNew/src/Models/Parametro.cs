/*
 * Holds one module parameter on a license, with its configured value nested in valor.
 */
#nullable disable
namespace LicenseNew.Models
{
    public class Parametro
    {
        public int id_ModuloParametro { get; set; }

        public int id_Modulo { get; set; }

        public int id_Licenca { get; set; }

        public int id_Parametro { get; set; }

        public Valor valor { get; set; }
    }
}
