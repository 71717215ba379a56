using System.Collections.Generic;

using Intel.Overclocking.SDK.Tuning;

namespace PerfTuneCommon.Interfaces
{
    /// <summary>
    /// The tuning controls of this system.
    /// </summary>
    public interface IPerfTuneModel
    {
        List<TuningControl> GetAllControls();
    }
}
