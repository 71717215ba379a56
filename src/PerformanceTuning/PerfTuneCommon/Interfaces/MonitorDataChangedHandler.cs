using PerfTuneCommon.DataClasses;

namespace PerfTuneCommon.Interfaces
{
    /// <summary>
    /// Tells that the monitors' data has changed.
    /// </summary>
    public delegate void MonitorDataChangedHandler(object sender, MonitorDataEventArgs e);
}
