using System.Collections.Generic;

using PerfTuneCommon.DataClasses;

namespace PerfTuneCommon.Interfaces
{
    /// <summary>
    /// The system information the service reports.
    /// </summary>
    public interface ISystemInfoModel
    {
        bool Initialize();
        List<ComponentInfo> GetSystemComponents();
    }
}
