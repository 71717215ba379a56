// Stand-in for the XTU client SDK: the tuning library of ClientLibrary; its caller adds the controls the hardware has.
using System.Collections.Generic;

namespace Intel.Overclocking.SDK.Tuning
{
    public class ClientTuningLibrary : ITuningLibrary
    {
        public List<TuningControl> Controls { get; } = new List<TuningControl>();
    }
}
