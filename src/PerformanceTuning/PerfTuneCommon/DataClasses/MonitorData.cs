namespace PerfTuneCommon.DataClasses
{
    /// <summary>
    /// The data of one monitor, as GetMonitorData returns it.
    /// </summary>
    public class MonitorData
    {
    }
}
