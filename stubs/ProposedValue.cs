// Stand-in for the XTU client SDK: a value a tuning profile proposes for one control.
namespace Intel.Overclocking.SDK.Profile
{
    public class ProposedValue
    {
        public string ControlId { get; set; }
    }
}
