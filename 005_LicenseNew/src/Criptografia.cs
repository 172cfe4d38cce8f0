/*
 * Encrypts and decrypts license text with AES-256 in CBC mode and PKCS7 padding, returning and
 * taking Base64 text. The key depends on the caller's license number: its first eight characters
 * are joined to a stored Base64 string and the result is decoded. The IV is a fixed stored value,
 * so the same plain text and license number always give the same cipher text. Decrypt reverses
 * Encrypt only when it gets the same license number.
 */
using System;
using System.IO;
using System.Security.Cryptography;

#nullable enable
namespace LicenseNew
{
    public static class Criptografia
    {
        private static string AES_Key = "AES_KEY_PLACEHOLDER";
        private static string AES_IV = "AES_IV_PLACEHOLDER";

        public static string Encrypt(string plainText, string licenseNumber)
        {
            // An empty string is rejected the same way as null, with ArgumentNullException.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException(nameof(plainText));
            byte[] array;
            using (Aes aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Criptografia.GetKey(licenseNumber);
                aes.IV = Criptografia.GetIV();
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream((Stream) memoryStream, aes.CreateEncryptor(aes.Key, aes.IV), CryptoStreamMode.Write))
                    {
                        // Disposing the writer flushes it and closes the CryptoStream, which
                        // writes the final padded block. That is why the array is taken only after
                        // this using ends; reading it earlier would lose the last block.
                        using (StreamWriter streamWriter = new StreamWriter((Stream) cryptoStream))
                            streamWriter.Write(plainText);
                        array = memoryStream.ToArray();
                    }
                }
            }
            return Convert.ToBase64String(array);
        }

        public static string Decrypt(string cipherText, string licenseNumber)
        {
            // As in Encrypt, empty input throws ArgumentNullException; text that is not valid
            // Base64 throws FormatException at FromBase64String.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException(nameof(cipherText));
            string str = (string) null;
            using (Aes aes = Aes.Create())
            {
                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = Criptografia.GetKey(licenseNumber);
                aes.IV = Criptografia.GetIV();
                using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cipherText)))
                {
                    using (CryptoStream cryptoStream = new CryptoStream((Stream) memoryStream, aes.CreateDecryptor(aes.Key, aes.IV), CryptoStreamMode.Read))
                    {
                        // A wrong license number or corrupted data usually fails on padding and
                        // throws CryptographicException here. The reader's default UTF-8 matches
                        // the writer's default in Encrypt.
                        using (StreamReader streamReader = new StreamReader((Stream) cryptoStream))
                            str = streamReader.ReadToEnd();
                    }
                }
            }
            return str;
        }

        private static byte[] GetKey(string numeroLicenca)
        {
            try
            {
                // Example: "123" becomes "00000123", and "ABCDEFGHIJ" becomes "ABCDEFGH". Eight
                // Base64 characters decode to six bytes, and the whole decoded key must be 32
                // bytes or setting Aes.Key throws. A null number throws at PadLeft, and characters
                // outside Base64 throw FormatException.
                return Convert.FromBase64String(numeroLicenca.PadLeft(8, '0').Substring(0, 8) + Criptografia.AES_Key);
            }
            catch
            {
                throw;
            }
        }

        private static byte[] GetIV()
        {
            try
            {
                return Convert.FromBase64String(Criptografia.AES_IV);
            }
            catch
            {
                throw;
            }
        }
    }
}
