/*
 * Builds a machine identifier string for licensing by trying three sources in order: the WMI
 * serial number of drive C:, the volume serial from the Win32 GetVolumeInformation call, and a
 * hash of the host name plus a fixed suffix. Each source returns null on failure or an empty
 * result so the next one is tried, and any exception escaping the chain falls back to the
 * host-name hash. GetHash upper-cases whatever ObterIdMaquina returns.
 */
using System;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Hardwareless.Application.Services.Licenca;

public static class MachineIdService
{
    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, uint volumeNameSize,
        out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags, StringBuilder fileSystemNameBuffer, uint fileSystemNameSize);
    
    public static string ObterIdMaquina()
    {
        try
        {
            // Método 1: WMI (mais confiável)
            var serialWMI = ObterVolumeSerialNumberWMI("C:");
            if (!string.IsNullOrEmpty(serialWMI))
                return serialWMI;

            // Método 2: P/Invoke
            var serialPInvoke = ObterVolumeSerialNumberPInvoke("C:");
            if (!string.IsNullOrEmpty(serialPInvoke))
                return serialPInvoke;

            // Fallback: Hash do hostname
            return GerarHashHostname();
        }
        catch
        {
            return GerarHashHostname();
        }
    }

    private static string GerarHashHostname()
    {
        try
        {
            var hostname = Environment.MachineName + "Galrenix";
            var hash = GetDeterministicHashCode(hostname);
            // X8 pads to eight hex digits, and negative values print as two's complement; a hash
            // of -1 gives FFFFFFFF.
            return hash.ToString("X8").ToUpper();
        }
        catch
        {
            // If hashing throws, the raw machine name is returned, so the identifier is not always
            // eight hex digits.
            return Environment.MachineName;
        }
    }

    public static string GetHash() => ObterIdMaquina().ToUpper();

    private static string? ObterVolumeSerialNumberWMI(string driveLetter)
    {
        try
        {
            var letra = driveLetter.TrimEnd(':');
            
            // Usar reflexão para não depender diretamente de System.Management
            var type = Type.GetType("System.Management.ManagementObjectSearcher, System.Management");
            // Type.GetType returns null when the System.Management assembly cannot be loaded, so
            // the WMI source is skipped instead of throwing.
            if (type == null) return null;

            var query = $"SELECT SerialNumber FROM Win32_LogicalDisk WHERE Name='{letra}:'";
            var searcher = Activator.CreateInstance(type, new object[] { query });
            if (searcher == null) return null;

            MethodInfo? getMethod = type.GetMethod("Get");
            if (getMethod == null) return null;

            var results = getMethod.Invoke(searcher, null);
            if (results == null) return null;

            // Converter ManagementObjectCollection para IEnumerable
            var enumerator = ((System.Collections.IEnumerable)results).GetEnumerator();
            while (enumerator.MoveNext())
            {
                // dynamic lets the indexer be called without a compile-time reference to the WMI
                // types. The first disk with a non-empty serial wins.
                dynamic disk = enumerator.Current;
                var serialNumber = disk["SerialNumber"]?.ToString();
                
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    return serialNumber;
                }
            }
        }
        catch (Exception)
        {
            // Ignorar erros (WMI não disponível, sem permissões, etc)
        }

        return null;
    }

    private static string? ObterVolumeSerialNumberPInvoke(string driveLetter)
    {
        try
        {
            uint serialNumber = 0;
            uint maxComponent = 0;
            uint fsFlags = 0;
            
            // "C:" becomes "C:\" because the API takes a root path. Null buffers with size 0 skip
            // reading the volume and file system names.
            var success = GetVolumeInformation(
                driveLetter.Length == 2 && driveLetter.EndsWith(":") 
                    ? driveLetter + "\\" 
                    : driveLetter,
                null,
                0,
                out serialNumber,
                out maxComponent,
                out fsFlags,
                null,
                0);

            // A zero serial counts as failure. A serial of 0x1A2B3C is returned as 001A2B3C.
            if (success && serialNumber != 0)
            {
                return serialNumber.ToString("X8");
            }

            var error = Marshal.GetLastWin32Error();
        }
        catch (Exception)
        {
            // Ignorar
        }

        return null;
    }

    /// <summary>
    /// Unlike string.GetHashCode, which .NET Core randomizes per process, this gives the same value
    /// on every run.
    /// </summary>
    private static int GetDeterministicHashCode(this string str)
    {
        int hash1 = (5381 << 16) + 5381;
        int hash2 = hash1;

        // Characters at even indices feed hash1 and those at odd indices feed hash2. For an
        // odd-length string the loop breaks after the last character, so it never reads past the
        // end.
        for (int i = 0; i < str.Length; i += 2)
        {
            hash1 = ((hash1 << 5) + hash1) ^ str[i];
            if (i == str.Length - 1)
                break;
            hash2 = ((hash2 << 5) + hash2) ^ str[i + 1];
        }

        return hash1 + (hash2 * 1566083941);
    }
}
