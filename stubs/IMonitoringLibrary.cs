// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Monitoring.IMonitoringLibrary, the service's monitors.
using System.Collections.Generic;

namespace Intel.Overclocking.SDK.Monitoring
{
    public interface IMonitoringLibrary
    {
        List<ClientMonitor> GetAvailableMonitors();
        Dictionary<uint, decimal> GetValues();
        void Start();
        void Stop();
        bool IsRunning();
        bool MonitorIsReady(uint id);
        void UpdatePollingPeriod(int period);
        void UpdateLoggingStatus(bool disable);
    }
}
