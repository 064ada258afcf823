/*
 * Gathers facts about the machine the launcher runs on into public static strings, plus a private
 * machine id. loadComputerInfo fills them all in one pass, from WMI queries on Windows and from
 * /proc, /sys and /etc files on any other platform. It must run before the fields or getHWID are
 * read, since until then each holds "".
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Text.RegularExpressions;

namespace MultiPlatformHWInfo
{
    /// <summary>
    /// Información del equipo donde corre el launcher: WMI en Windows, /proc y /sys en el resto.
    /// </summary>
    public static class jaltalorHW
    {
        public static string computerModel = "";
        public static string computerName = "";
        public static string cpuModel = "";
        public static string gfxModel = "";
        public static string memoryIntalled = "";
        public static string virtualMemory = "";
        public static string spaceFree = "";
        public static string anydeskID = "";
        public static string imageVersion = "";
        private static string machineId = "";

        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public static void loadComputerInfo()
        {
            computerName = Environment.MachineName;
            imageVersion = Environment.OSVersion.VersionString;
            // Environment.SystemDirectory is empty off Windows, so "/" is used there. On Windows a
            // path like C:\Windows\system32 gives the root C:\. Dividing bytes by 1048576 (2^20)
            // gives whole MB and drops the remainder.
            DriveInfo systemDrive = new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : "/"));
            spaceFree = (systemDrive.AvailableFreeSpace / 1048576) + " MB";
            if (IsWindows)
            {
                computerModel = Wmi("Win32_ComputerSystem", "Model");
                cpuModel = Wmi("Win32_Processor", "Name");
                gfxModel = Wmi("Win32_VideoController", "Name");
                // TotalPhysicalMemory is in bytes and TotalVirtualMemorySize in kilobytes, hence
                // the two divisors. ulong.Parse throws if a query returns no value.
                memoryIntalled = (ulong.Parse(Wmi("Win32_ComputerSystem", "TotalPhysicalMemory")) / 1048576) + " MB";
                virtualMemory = (ulong.Parse(Wmi("Win32_OperatingSystem", "TotalVirtualMemorySize")) / 1024) + " MB";
                machineId = Wmi("Win32_ComputerSystemProduct", "UUID");
            }
            else
            {
                computerModel = ReadFirstLine("/sys/class/dmi/id/product_name");
                cpuModel = ProcValue("/proc/cpuinfo", "model name");
                gfxModel = ReadFirstLine("/sys/class/drm/card0/device/label");
                // A meminfo value reads like "16318304 kB". The number before the space, divided
                // by 1024, gives 15935 MB. A missing key yields "0", so the size becomes 0 MB.
                memoryIntalled = (ulong.Parse(ProcValue("/proc/meminfo", "MemTotal").Split(' ')[0]) / 1024) + " MB";
                virtualMemory = (ulong.Parse(ProcValue("/proc/meminfo", "SwapTotal").Split(' ')[0]) / 1024) + " MB";
                machineId = ReadFirstLine("/etc/machine-id");
            }
            string anydeskConfig = IsWindows ? @"C:\ProgramData\AnyDesk\system.conf" : "/etc/anydesk/system.conf";
            // Multiline lets ^ match at each line start, so the ID comes from the first line that
            // begins with ad.anynet.id=. With no file or no such line the ID stays empty.
            Match anydeskMatch = File.Exists(anydeskConfig) ? Regex.Match(File.ReadAllText(anydeskConfig), @"^ad\.anynet\.id=(\S+)", RegexOptions.Multiline) : Match.Empty;
            anydeskID = anydeskMatch.Success ? anydeskMatch.Groups[1].Value : "";
        }

        /// <summary>
        /// Stable id of the machine: its board UUID on Windows, /etc/machine-id elsewhere.
        /// </summary>
        public static string getHWID()
        {
            // Hyphens are dropped and letters upper-cased, so "4c4c-4544-00a1" becomes
            // "4C4C454400A1".
            return machineId.Replace("-", "").ToUpperInvariant();
        }

        /// <summary>
        /// Returns the property of the first instance the query yields, trimmed, or "" when there
        /// is none. With several graphics adapters only the first name is kept.
        /// </summary>
        private static string Wmi(string wmiClass, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
            {
                return searcher.Get().Cast<ManagementObject>().Select(o => Convert.ToString(o[property])).FirstOrDefault()?.Trim() ?? "";
            }
        }

        private static string ReadFirstLine(string path)
        {
            return File.Exists(path) ? File.ReadAllLines(path).FirstOrDefault()?.Trim() ?? "" : "";
        }

        private static string ProcValue(string path, string key)
        {
            // Only the first line starting with the key counts, so cpuinfo yields the first
            // processor's model. The value is the text after the first colon, trimmed.
            string line = File.ReadAllLines(path).FirstOrDefault(l => l.StartsWith(key));
            return line == null ? "0" : line.Substring(line.IndexOf(':') + 1).Trim();
        }
    }
}
