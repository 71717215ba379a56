namespace PerfTuneCommon.Interfaces
{
    /// <summary>
    /// Tells that monitoring has started (true) or stopped (false).
    /// </summary>
    public delegate void MonitorStateChangeDelegate(bool status);
}
