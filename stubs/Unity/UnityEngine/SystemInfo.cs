// Stand-in for the Unity engine's UnityEngine.SystemInfo: what .NET can tell of this machine; no GPU (empty / 0).
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string graphicsDeviceName => "";
        public static int graphicsMemorySize => 0;
        public static string processorType => RuntimeInformation.ProcessArchitecture.ToString();
        public static int processorCount => Environment.ProcessorCount;

        /// <summary>MHz from /proc/cpuinfo where the system has it, else 0.</summary>
        public static int processorFrequency
        {
            get
            {
                var line = File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").FirstOrDefault(l => l.StartsWith("cpu MHz")) : null;
                return line != null && float.TryParse(line.Split(':')[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var mhz) ? (int)mhz : 0;
            }
        }
    }
}
