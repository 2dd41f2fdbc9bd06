/*
 * Reads system facts: installed memory through a Kernel32 call, and free memory and OS version
 * through WMI classes. The WMI reads fall back to a default on any failure.
 */
using System;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;

namespace VALNEVIK.Huxley.UI.Utilities
{
    public static class WindowsOsInfo
    {
        [return: MarshalAs(UnmanagedType.Bool)]
        [DllImport("Kernel32.dll")]
        public static extern bool GetPhysicallyInstalledSystemMemory(out Int64 TotalMemoryInKilobytes);

        public static Int64 PhysicalMemoryFreeInByte()
        {
            return GetValueFromManagementClass("Win32_PerfFormattedData_PerfOS_Memory", "AvailableBytes", -1L);
        }

        public static string OsVersion()
        {
            return GetValueFromManagementClass("Win32_OperatingSystem", "Version", string.Empty);
        }
        /// <summary>
        /// Takes the named property from the first non-null instance and converts it to T. A
        /// missing class, no instances or a failed conversion all return defaultValue.
        /// </summary>
        private static T GetValueFromManagementClass<T>(string path, string propKey, T defaultValue)
        {
            T value = defaultValue;
            try
            {
                using (var managementClass = new ManagementClass(path))
                using (var instances = managementClass.GetInstances())
                    value = (T)Convert.ChangeType(instances.OfType<ManagementBaseObject>().First(x => x != null)?.Properties[propKey]?.Value, typeof(T));
            }
            catch (Exception)
            {
            }
            return value;
        }
    }
}
