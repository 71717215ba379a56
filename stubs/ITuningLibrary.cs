// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Tuning.ITuningLibrary, the service's tuning controls.
using System.Collections.Generic;

namespace Intel.Overclocking.SDK.Tuning
{
    public interface ITuningLibrary
    {
        List<TuningControl> Controls { get; }
    }
}
