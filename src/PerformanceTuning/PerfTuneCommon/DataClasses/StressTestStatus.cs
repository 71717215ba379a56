namespace PerfTuneCommon.DataClasses
{
    /// <summary>
    /// The state of a stress test as the UI shows it.
    /// </summary>
    public enum StressTestStatus
    {
        Running,
        Completed,
        Failed
    }
}
