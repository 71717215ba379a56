// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Monitoring.ClientMonitor, a monitor the service offers.
namespace Intel.Overclocking.SDK.Monitoring
{
    public class ClientMonitor
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public string Units { get; set; }
        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; }
        public string FormatString { get; set; }
    }
}
