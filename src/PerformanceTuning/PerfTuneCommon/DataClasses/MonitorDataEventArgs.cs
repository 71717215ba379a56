using System;

namespace PerfTuneCommon.DataClasses
{
    /// <summary>
    /// The arguments of OnMonitorDataChanged.
    /// </summary>
    public class MonitorDataEventArgs : EventArgs
    {
    }
}
