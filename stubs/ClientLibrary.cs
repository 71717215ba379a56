// Stand-in for the XTU client SDK: the client library a program creates; its parts keep their state in memory
// and read this machine where the service would read the hardware.
using System;
using System.Collections.Generic;

using Intel.Overclocking.SDK.Event;
using Intel.Overclocking.SDK.Monitoring;
using Intel.Overclocking.SDK.Profile;
using Intel.Overclocking.SDK.ServiceInfo;
using Intel.Overclocking.SDK.Tuning;
using IronCity.Core.Client.StressTesting;
using Microsoft.VisualBasic.Devices;

namespace IronCity.Core.Client
{
    public class ClientLibrary : IClientLibrary
    {
        public ClientLibrary()
        {
            var events = new ClientEventBroadcastLibrary();
            EventBroadcastLibrary = events;
            Monitoring = new ClientMonitoringLibrary(events);
            Tuning = new ClientTuningLibrary();
            ProfileLibrary = new ClientProfileLibrary();
            StressTesting = new ClientStressTesting();
        }

        public IMonitoringLibrary Monitoring { get; }
        public IEventBroadcastLibrary EventBroadcastLibrary { get; }
        public ITuningLibrary Tuning { get; }
        public IProfileLibrary ProfileLibrary { get; }
        public IClientStressTesting StressTesting { get; }

        /// <summary>
        /// Describes this machine: its processors, operating system and physical memory.
        /// </summary>
        public List<ClientSystemInfoItem> GetAvailableSystemInfo()
        {
            return new List<ClientSystemInfoItem>
            {
                Item("Processors", "Processor", "Logical Processors", Environment.ProcessorCount.ToString()),
                Item("OperatingSystem", "Software", "Operating System", Environment.OSVersion.VersionString),
                Item("PhysicalMemory", "Memory", "Physical Memory", $"{new ComputerInfo().TotalPhysicalMemory / 1024 / 1024} MB")
            };
        }

        private static ClientSystemInfoItem Item(string id, string category, string name, string value)
        {
            return new ClientSystemInfoItem { Id = id, InstanceId = "0", Category = category, Name = name, Description = name + " of this machine", Value = value };
        }
    }
}
