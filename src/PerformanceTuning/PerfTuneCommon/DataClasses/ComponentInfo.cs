namespace PerfTuneCommon.DataClasses
{
    /// <summary>
    /// One item of the system information the service reports.
    /// </summary>
    public class ComponentInfo
    {
        #region Properties

        public string Id { get; set; }
        public string Description { get; set; }
        public string InstanceId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Category { get; set; }

        #endregion
    }
}
