/*
 * Computes the server ID that licenses are bound to. GetHash reads the SERVIDOR environment
 * variable, appends a fixed suffix and hashes the result to an uppercase hex string of at least
 * eight characters.
 */
using System;

#nullable enable
namespace LicenseNew
{
    public static class Server
    {
        public static string GetHash()
        {
            try
            {
                // An unset variable concatenates as empty text, so a hash is still produced. A
                // negative hash formats as eight two's-complement hex digits, and PadLeft fills
                // shorter results to eight.
                return (Server.GetMachineName() + "Galrenix").GetDeterministicHashCode().ToString("X2").ToUpper().PadLeft(8, '0');
            }
            catch
            {
                throw;
            }
        }

        private static string? GetMachineName()
        {
            try
            {
                return Environment.GetEnvironmentVariable("SERVIDOR");
            }
            catch
            {
                throw;
            }
        }

        private static int GetDeterministicHashCode(this string str)
        {
            int num1 = 352654597;
            int num2 = num1;
            // Two accumulators take alternate characters, even indexes into num1 and odd ones into
            // num2. Arithmetic wraps on overflow in the default unchecked context.
            for (int index = 0; index < str.Length; index += 2)
            {
                num1 = (num1 << 5) + num1 ^ (int) str[index];
                // Guards the odd-length case, where the last character has no partner for num2.
                if (index != str.Length - 1)
                    num2 = (num2 << 5) + num2 ^ (int) str[index + 1];
            }
            return num1 + num2 * 1566083941;
        }
    }
}
