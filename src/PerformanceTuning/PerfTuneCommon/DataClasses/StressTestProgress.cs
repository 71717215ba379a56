namespace PerfTuneCommon.DataClasses
{
    /// <summary>
    /// The progress of the current stress test.
    /// </summary>
    public class StressTestProgress
    {
        #region Properties

        public StressTestStatus Status { get; set; }
        public bool Passed { get; set; }
        public double PercentComplete { get; set; }
        public bool ThrottlingDetected { get; set; }
        public int ThrottleEvents { get; set; }

        #endregion
    }
}
