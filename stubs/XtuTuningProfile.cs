// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Profile.XtuTuningProfile, a stored tuning profile.
using System.Collections.Generic;

using Intel.Overclocking.SDK.Tuning;

namespace Intel.Overclocking.SDK.Profile
{
    public class XtuTuningProfile
    {
        public string ProfileId { get; set; }
        public string ProfileName { get; set; }
        public List<TuningControl> Controls { get; set; } = new List<TuningControl>();
        public TuningProfile TuningProfile { get; set; } = new TuningProfile();
    }
}
