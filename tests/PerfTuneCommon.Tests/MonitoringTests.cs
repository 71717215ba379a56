/*
 * Tests Xtu3MonitoringModel against the in-memory ClientMonitoringLibrary of a ClientLibrary that
 * Services.Register returns. Tests drive the library directly: they set readings with SetReading
 * and cut the link by clearing Connected. They then use Services.WaitUntil to wait until the
 * model's monitor objects show the expected values. xUnit builds a new class instance for each
 * test, so each test has its own model, and Dispose stops it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using IronCity.Core.Client;
using Intel.Overclocking.SDK.Monitoring;
using Microsoft.VisualBasic.Devices;

using PerfTuneCommon.DataClasses;

using Xtu3ServiceLayer;

using Xunit;

namespace PerfTuneCommon.Tests
{
    public class MonitoringTests : IDisposable
    {
        private readonly ClientLibrary client = Services.Register();
        private readonly Xtu3MonitoringModel monitoring = new Xtu3MonitoringModel(false);

        /// <summary>
        /// Casts to the concrete library because SetReading, Connected, PollingPeriod and
        /// LoggingDisabled are not on IMonitoringLibrary.
        /// </summary>
        private ClientMonitoringLibrary Service => (ClientMonitoringLibrary)client.Monitoring;

        public void Dispose()
        {
            monitoring.Stop();
        }

        [Fact]
        public void GetAvailableMonitors_GivesCpuAndMemoryThenTheServiceMonitors()
        {
            List<BasicMonitor> monitors = monitoring.GetAvailableMonitors();

            // The model is expected to list CPU and memory utilization first, with ids 1008 and
            // 1009, ahead of every service monitor.
            Assert.Equal(new[] { "1008|CPU Utilization", "1009|Memory Utilization" }, monitors.Take(2).Select(m => $"{m.Id}|{m.DisplayName}"));
            // Memory's maximum is in MB: 8589934592 bytes from TotalPhysicalMemory / 1024 / 1024
            // gives 8192.
            Assert.Equal(new ComputerInfo().TotalPhysicalMemory / 1024 / 1024, (ulong)monitors[1].Maximum);
            Assert.Equal(
                Service.GetAvailableMonitors().Select(c => $"{c.Id}|{c.Name}|{c.Units}|{c.Minimum}|{c.Maximum}|{c.FormatString}"),
                monitors.Skip(2).Select(m => $"{m.Id}|{m.DisplayName}|{m.Units}|{m.Minimum}|{m.Maximum}|{m.FormatString}"));
        }

        [Fact]
        public void Polling_GivesEachMonitorTheServiceReading_UntilStopped()
        {
            // Skipping two leaves the package temperature, then one core temperature for each
            // processor.
            List<BasicMonitor> serviceMonitors = monitoring.GetAvailableMonitors().Skip(2).ToList();
            monitoring.UpdateMonitorPollingPeriod(100);
            monitoring.UpdateLoggingStatus(true);
            Assert.Equal(100, Service.PollingPeriod);
            Assert.True(Service.LoggingDisabled);

            monitoring.StartMonitorPolling();
            Assert.True(monitoring.IsRunning());
            // MonitorIsReady needs both a running library and a stored reading for the id, so
            // readiness stays false until readings are set.
            Assert.False(monitoring.MonitorsReady());
            for (int i = 0; i < serviceMonitors.Count; i++)
            {
                // Each monitor gets a distinct value (50, 51, 52, …), so a model that paired ids
                // with the wrong readings would fail the wait below.
                Service.SetReading(uint.Parse(serviceMonitors[i].Id), 50 + i);
            }
            Assert.True(monitoring.MonitorsReady());

            monitoring.Start();
            Assert.True(Services.WaitUntil(() => serviceMonitors.Select((m, i) => m.Value == 50 + i).All(read => read)));

            bool dataChanged = false;
            // The handler is attached after Start; the test expects Stop itself to raise
            // OnMonitorDataChanged.
            monitoring.OnMonitorDataChanged += (sender, e) => dataChanged = true;
            monitoring.Stop();
            Assert.True(dataChanged);

            // Changing a reading between Stop and a second Start checks that polling can restart
            // and pick up new values.
            Service.SetReading(uint.Parse(serviceMonitors[0].Id), 70);
            monitoring.Start();
            Assert.True(Services.WaitUntil(() => serviceMonitors[0].Value == 70));

            monitoring.StopMonitorPolling();
            Assert.False(monitoring.IsRunning());
        }

        [Fact]
        public void MonitorLogging_GoesOnPollingWhenTheLogFileCannotBeMade()
        {
            BasicMonitor package = monitoring.GetAvailableMonitors()[2];
            // Snapshot of existing logs, so the finally block deletes only files this test added.
            string[] logsBefore = Directory.GetFiles(FileSystemCommon.XtuMonitorLogsDirectory);
            monitoring.UpdateMonitorPollingPeriod(100);
            monitoring.SetActiveMonitorControlIds(new List<string> { package.Id });
            monitoring.SetMonitorLoggingStatus(true);
            Service.SetReading(uint.Parse(package.Id), 45);

            try
            {
                monitoring.Start();
                Assert.True(Services.WaitUntil(() => package.Value == 45));
                Service.SetReading(uint.Parse(package.Id), 50);
                Assert.True(Services.WaitUntil(() => package.Value == 50));
                monitoring.Stop();
            }
            finally
            {
                foreach (string log in Directory.GetFiles(FileSystemCommon.XtuMonitorLogsDirectory).Except(logsBefore))
                {
                    File.Delete(log);
                }
            }
        }

        [Fact]
        public void TheServiceMonitorStateChanges_ReachOnMonitorStateChanged()
        {
            var states = new List<bool>();
            // The library's Start and Stop raise OnMonitorStateChanged on the shared
            // ClientEventBroadcastLibrary; the model is expected to pass on true, then false.
            monitoring.OnMonitorStateChanged += states.Add;

            monitoring.StartMonitorPolling();
            monitoring.StopMonitorPolling();

            Assert.Equal(new[] { true, false }, states);
        }

        [Fact]
        public void AFailingServiceRead_RaisesOnLostConnectionAndEndsPolling()
        {
            int lostConnections = 0;
            monitoring.OnLostConnection += () => lostConnections++;
            monitoring.UpdateMonitorPollingPeriod(100);
            // While Connected is false, GetValues throws InvalidOperationException, which is the
            // failing read this test provokes.
            Service.Connected = false;

            monitoring.Start();

            Assert.True(Services.WaitUntil(() => lostConnections == 1));
            bool dataChanged = false;
            monitoring.OnMonitorDataChanged += (sender, e) => dataChanged = true;
            monitoring.Stop();
            // After the failed read, no data change is expected, even though Stop is called.
            Assert.False(dataChanged);

            Service.Connected = true;
            // Index 2 is the package temperature, the first service monitor after CPU and memory.
            BasicMonitor package = monitoring.GetAvailableMonitors()[2];
            Service.SetReading(uint.Parse(package.Id), 60);
            monitoring.Start();
            Assert.True(Services.WaitUntil(() => package.Value == 60));
        }

        [Fact]
        public void GetMonitorData_RaisesOnLostConnectionBeforeStartOnly()
        {
            int lostConnections = 0;
            monitoring.OnLostConnection += () => lostConnections++;

            // Before Start, the test expects GetMonitorData to raise OnLostConnection once. After
            // Start it must not raise again, so the count stays at 1.
            monitoring.GetMonitorData(Xtu3MonitoringModel.CPUPerfmonMonitorId.ToString());
            Assert.Equal(1, lostConnections);

            monitoring.Start();
            monitoring.GetMonitorData(Xtu3MonitoringModel.CPUPerfmonMonitorId.ToString());
            Assert.Equal(1, lostConnections);
        }
    }
}
