// Stand-in for the XTU client SDK: IronCity.Common.MonitorIdHelper, the ids of monitors that come one a core.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IronCity.Common
{
    public static class MonitorIdHelper
    {
        private const uint CoreTemperatureBase = 0xA1010000;

        /// <summary>
        /// The ids of the core temperature monitors, one for each processor of this machine.
        /// </summary>
        public static List<uint> CoreTemperature
        {
            get { return Enumerable.Range(0, Environment.ProcessorCount).Select(core => CoreTemperatureBase + (uint)core).ToList(); }
        }
    }
}
