namespace PerfTuneCommon.DataClasses
{
    /// <summary>
    /// A stress test the service offers; its Id names the test type.
    /// </summary>
    public class StressTest
    {
        #region Properties

        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        #endregion
    }
}
