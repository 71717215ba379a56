// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.ServiceInfo.ClientSystemInfoItem, one item of system information.
namespace Intel.Overclocking.SDK.ServiceInfo
{
    public class ClientSystemInfoItem
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string InstanceId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Category { get; set; }
    }
}
