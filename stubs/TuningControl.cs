// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Tuning.TuningControl, a setting the service can tune.
namespace Intel.Overclocking.SDK.Tuning
{
    public class TuningControl
    {
        public string Id { get; set; }
    }
}
