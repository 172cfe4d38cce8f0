/*
 * Grants one module to a license; IsModuleLicensed finds it by id_Modulo and returns its
 * parameters.
 */
using System.Collections.Generic;

#nullable disable
namespace LicenseNew.Models
{
    public class Modulo
    {
        public int id_LicencaModulo { get; set; }

        public int id_Licenca { get; set; }

        public int id_Modulo { get; set; }

        public List<Parametro> parametros { get; set; }
    }
}
