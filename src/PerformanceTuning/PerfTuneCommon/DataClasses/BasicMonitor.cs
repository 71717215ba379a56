/*
 * Holds one monitor's description, range, warning and danger thresholds, and its latest reading,
 * which only UpdateValue can set.
 */
namespace PerfTuneCommon.DataClasses
{
    /// <summary>
    /// A monitor, its range and thresholds, and its latest value.
    /// </summary>
    public class BasicMonitor
    {
        #region Properties

        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string Units { get; set; }
        public string FormatString { get; set; }
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public decimal LowDangerThreshold { get; set; }
        public decimal LowWarningThreshold { get; set; }
        public decimal HighDangerThreshold { get; set; }
        public decimal HighWarningThreshold { get; set; }
        public decimal Value { get; private set; }

        #endregion
        #region Public Methods

        /// <summary>
        /// Takes a new reading.
        /// </summary>
        public void UpdateValue(decimal value)
        {
            // Stores the reading as given, with no clamping to Minimum or Maximum and no check
            // against the thresholds, so 120 with a Maximum of 100 stays 120.
            Value = value;
        }

        #endregion
    }
}
