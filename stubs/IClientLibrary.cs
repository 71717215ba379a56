// Stand-in for the XTU client SDK: IronCity.Core.Client.IClientLibrary, the client's entry point to the XTU service.
using System.Collections.Generic;

using Intel.Overclocking.SDK.Event;
using Intel.Overclocking.SDK.Monitoring;
using Intel.Overclocking.SDK.Profile;
using Intel.Overclocking.SDK.ServiceInfo;
using Intel.Overclocking.SDK.Tuning;
using IronCity.Core.Client.StressTesting;

namespace IronCity.Core.Client
{
    public interface IClientLibrary
    {
        IMonitoringLibrary Monitoring { get; }
        IEventBroadcastLibrary EventBroadcastLibrary { get; }
        ITuningLibrary Tuning { get; }
        IProfileLibrary ProfileLibrary { get; }
        IClientStressTesting StressTesting { get; }
        List<ClientSystemInfoItem> GetAvailableSystemInfo();
    }
}
