// Stand-in for Microsoft.VisualBasic's ComputerInfo, which Mono does not ship: reads /proc/meminfo.
using System;
using System.IO;
using System.Linq;

namespace Microsoft.VisualBasic.Devices
{
    public class ComputerInfo
    {
        /// <summary>
        /// The machine's physical memory in bytes.
        /// </summary>
        public ulong TotalPhysicalMemory
        {
            get
            {
                string line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
                return ulong.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
            }
        }
    }
}
