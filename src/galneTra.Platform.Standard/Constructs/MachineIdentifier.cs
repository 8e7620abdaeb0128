/*
 * Builds a machine identifier by joining an application id with processor, motherboard and
 * system-drive serials read through WMI. The joined text is hashed with MD5, and the 16-byte hash
 * is printed as four Base36 groups separated by hyphens. Each hardware reader swallows failures
 * and contributes an empty string, so an identifier is still produced but depends only on what
 * could be read.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using System;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace galneTra.Platform.Standard.Constructs
{
    public class MachineIdentifier
    {

        public string GenerateId(Id appId = default)
        {
            // When no id is given, the entry assembly's Guid attribute supplies one, and if that
            // attribute is absent the id stays empty.
            if (appId.IsEmpty)
            {
                // Throws if no entry assembly is available.
                var value = (Attribute.GetCustomAttribute(Assembly.GetEntryAssembly() ?? throw new ArgumentNullException(), typeof(GuidAttribute)) as GuidAttribute)?.Value;

                if (value is not null)
                    appId = new Id(value);
            }

            string id = (string)appId + GetProcessorId() + GetMotherboardId() + GetDiskVolumeSerialNumber();
            byte[] bytes = Encoding.UTF8.GetBytes(id);
            using MD5 md = MD5.Create();
            byte[] hash = md.ComputeHash(bytes);
            // Offsets 0, 4, 8 and 12 split the 16 hash bytes into four uints in machine byte
            // order, so every byte of the hash feeds the result.
            Base36 b1 = Base36.Encode(BitConverter.ToUInt32(hash, 0));
            Base36 b2 = Base36.Encode(BitConverter.ToUInt32(hash, 4));
            Base36 b3 = Base36.Encode(BitConverter.ToUInt32(hash, 8));
            Base36 b4 = Base36.Encode(BitConverter.ToUInt32(hash, 12));
            return $"{b1}-{b2}-{b3}-{b4}";
        }


        private string GetDiskVolumeSerialNumber()
        {
            try
            {
                using ManagementObject disk = new("Win32_LogicalDisk.deviceid=\"c:\"");
                // Reads the volume serial of drive C only, and any other drive is not consulted.
                disk.Get();
                return disk["VolumeSerialNumber"].ToString()!;
            }
            catch
            {
                return String.Empty;
            }
        }

        private string GetMotherboardId()
        {
            try
            {
                using ManagementObjectSearcher managementObjectSearcher = new("Select SerialNumber From Win32_BaseBoard");
                String? serial = String.Empty;
                // Only the first baseboard instance is used.
                using ManagementObjectCollection results = managementObjectSearcher.Get();
                foreach (ManagementBaseObject wmi in results)
                {
                    serial = wmi["SerialNumber"].ToString();
                    break;
                }
                return serial!;
            }
            catch
            {
                return String.Empty;
            }
        }

        private static string GetProcessorId()
        {
            try
            {
                using ManagementClass processorClass = new("win32_processor");
                using ManagementObjectCollection moc = processorClass.GetInstances();
                string? id = String.Empty;
                foreach (ManagementBaseObject? obj in moc)
                {
                    using ManagementObject mo = (ManagementObject)obj;
                    id = mo.Properties["processorID"].Value.ToString();
                    break;
                }
                return id!;
            }
            catch
            {
                return String.Empty;
            }
        }
    }
}
