/*
 * Builds an anonymous id for the current user on the current machine. It reads MachineGuid from
 * the local-machine cryptography registry key, trying the 64-bit view and then the 32-bit view. It
 * joins that with the Windows user name by a hyphen and returns the SHA-256 hash as hex. The same
 * user on the same machine always gets the same id.
 */
using System;
using System.Security.Cryptography;
using Microsoft.Win32;
using VALNEVIK.Huxley.Utilities.Cryptography;
using VALNEVIK.Huxley.VersionIndependent.Utilities;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.Telemetry
{
    public class TrackingPropertyFactory
    {               
        public static string MakeUniqueId()
        {
            return GenerateUniqueUserIdForLocalFile();
        }

        private static string GenerateUniqueUserIdForLocalFile()
        {
            var userName = Environment.UserName;
            var machineGuid = GetRegistryMachineGUID(RegistryView.Registry64);
            // The 32-bit view is read only when the 64-bit view yields null or an empty value.
            if (string.IsNullOrEmpty(machineGuid))
            {
                machineGuid = GetRegistryMachineGUID(RegistryView.Registry32);
            }
            var combinedId = string.Format("{0}-{1}", machineGuid, userName);
            return CryptographyHelper.GenerateSHA256HashedTextAsHexadecimal(combinedId);
        }

        private static string GetRegistryMachineGUID(RegistryView registryView) {
            var wrapper = new RegistryKeyWrapper(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView));
            var registryKeyWrapper = wrapper.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
            return registryKeyWrapper?.GetValue("MachineGuid", string.Empty);
        }
    }
}
