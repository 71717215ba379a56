// Stand-in for the XTU client SDK: the monitoring library of ClientLibrary. It offers the package temperature and
// a core temperature for each processor; the readings are set by its caller, as the hardware would give them.
using System;
using System.Collections.Generic;

using Intel.Overclocking.SDK.Event;
using IronCity.Common;

namespace Intel.Overclocking.SDK.Monitoring
{
    public class ClientMonitoringLibrary : IMonitoringLibrary
    {
        private const uint PackageTemperatureId = 2701131777;

        private readonly ClientEventBroadcastLibrary events;
        private readonly Dictionary<uint, decimal> readings = new Dictionary<uint, decimal>();
        private volatile bool running;

        public ClientMonitoringLibrary(ClientEventBroadcastLibrary events)
        {
            this.events = events;
        }

        /// <summary>
        /// Whether the service can be reached; a caller clears it to cut the connection.
        /// </summary>
        public bool Connected { get; set; } = true;
        public int PollingPeriod { get; private set; }
        public bool LoggingDisabled { get; private set; }

        public List<ClientMonitor> GetAvailableMonitors()
        {
            var monitors = new List<ClientMonitor> { Temperature(PackageTemperatureId, "Package Temperature") };
            List<uint> coreIds = MonitorIdHelper.CoreTemperature;
            for (int core = 0; core < coreIds.Count; core++)
            {
                monitors.Add(Temperature(coreIds[core], $"Core {core} Temperature"));
            }
            return monitors;
        }

        /// <summary>
        /// Takes a reading of a monitor.
        /// </summary>
        public void SetReading(uint id, decimal value)
        {
            lock (readings)
            {
                readings[id] = value;
            }
        }

        public Dictionary<uint, decimal> GetValues()
        {
            if (!Connected)
            {
                throw new InvalidOperationException("The connection to the XTU service is lost.");
            }
            lock (readings)
            {
                return new Dictionary<uint, decimal>(readings);
            }
        }

        public void Start()
        {
            running = true;
            events.RaiseMonitorStateChanged(true);
        }

        public void Stop()
        {
            running = false;
            events.RaiseMonitorStateChanged(false);
        }

        public bool IsRunning()
        {
            return running;
        }

        public bool MonitorIsReady(uint id)
        {
            lock (readings)
            {
                return running && readings.ContainsKey(id);
            }
        }

        public void UpdatePollingPeriod(int period)
        {
            PollingPeriod = period;
        }

        public void UpdateLoggingStatus(bool disable)
        {
            LoggingDisabled = disable;
        }

        private static ClientMonitor Temperature(uint id, string name)
        {
            return new ClientMonitor { Id = id, Name = name, Units = "°C", Minimum = 0, Maximum = 100, FormatString = "0" };
        }
    }
}
