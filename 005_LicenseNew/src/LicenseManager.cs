/*
 * Loads an encrypted license and answers checks against it. The constructor decrypts the cipher
 * text with the license number as key material and deserializes the JSON into a Licenca kept for
 * the object's lifetime. Later calls read that object: the system name and license number, the
 * server ID and module entitlements.
 */
using LicenseNew.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable
namespace LicenseNew
{
    public class LicenseManager
    {
        private Licenca _license;
        private string _licenseNumber;

        public LicenseManager(string cipherText, string licenseNumber)
        {
            this._licenseNumber = licenseNumber;
            // JSON consisting of the literal null deserializes to null, which the check below
            // turns into an exception; decryption failures propagate from Decrypt.
            this._license = JsonConvert.DeserializeObject<Licenca>(Criptografia.Decrypt(cipherText, this._licenseNumber));
            if (this._license == null)
                throw new Exception("Falha ao descriptografar licença");
        }

        public bool IsValid()
        {
            try
            {
                // Both conditions must hold; a license with no sistema throws
                // NullReferenceException instead of returning false.
                return this._license.sistema.dsc_NomeSistema == "T-Connect" && this._license.dsc_NumeroLicenca == this._licenseNumber;
            }
            catch
            {
                throw;
            }
        }

        public bool IsValidOnThisServer()
        {
            try
            {
                // Passes when the stored server ID equals this machine's hash, or when it holds
                // the wildcard value that matches any server.
                return this._license.dsc_IdServidor == this.GetServerID() || this._license.dsc_IdServidor == "LIC_FREE";
            }
            catch
            {
                throw;
            }
        }

        public string GetServerID()
        {
            try
            {
                return Server.GetHash();
            }
            catch
            {
                throw;
            }
        }

        public Licenca GetLicense()
        {
            try
            {
                return this._license;
            }
            catch
            {
                throw;
            }
        }

        public bool IsModuleLicensed(int id_Modulo, out List<Parametro>? parametros)
        {
            // A null modulos list makes Where throw ArgumentNullException; when IDs repeat, the
            // first match wins.
            Modulo? modulo = this._license.modulos.Where<Modulo>((Func<Modulo, bool>) (m => m.id_Modulo == id_Modulo)).FirstOrDefault<Modulo>();
            bool flag = modulo != null;
            // parametros is null when the module is missing, and it can also be null for a found
            // module whose list was absent in the JSON.
            parametros = flag ? modulo!.parametros : (List<Parametro>?) null;
            return flag;
        }
    }
}
