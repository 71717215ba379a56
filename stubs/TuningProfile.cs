// Stand-in for the XTU client SDK: the values a tuning profile proposes.
using System.Collections.Generic;

namespace Intel.Overclocking.SDK.Profile
{
    public class TuningProfile
    {
        public List<ProposedValue> ProposedValues { get; set; } = new List<ProposedValue>();
    }
}
