/*
 * Registers one client library in two containers, then drives each service model once and prints
 * the results. The client is registered before the tuning model is built, since that model's
 * default constructor resolves it. Next come system information, a short stress test polled until
 * it leaves Running, profile edits and three rounds of pushed monitor readings. Monitoring and the
 * stress test are then shut down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using IronCity.Core.Client;
using Intel.Overclocking.SDK.Monitoring;
using Intel.Overclocking.SDK.Profile;

using PerfTuneCommon.DataClasses;
using PerfTuneCommon.Interfaces;

using Xtu3ServiceLayer;

namespace Example
{
    /// <summary>
    /// Does the UI's part: registers the client library and the models' services, then runs each model once.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var client = new ClientLibrary();
            IronCity.Common.IoC.Register<IClientLibrary>(client);
            PerfTuneCommon.IoC.Register<IClientLibrary>(client);
            // Must follow the registration in IronCity.Common.IoC above, because
            // Xtu3PerfTuneModel's parameterless constructor resolves IClientLibrary from there.
            PerfTuneCommon.IoC.Register<IPerfTuneModel>(new Xtu3PerfTuneModel());

            var systemInfo = new Xtu3SystemInfoModel();
            systemInfo.Initialize();
            Console.WriteLine("System components:");
            foreach (ComponentInfo component in systemInfo.GetSystemComponents())
            {
                Console.WriteLine($"  {component.Category}: {component.Name} = {component.Value}");
            }

            var stressTest = new Xtu3StressTestModel();
            stressTest.Initialize();
            Console.WriteLine("Stress tests: " + string.Join(", ", stressTest.GetAvailableTests().Select(t => t.Id)));
            Console.WriteLine("Starting AVX2_MIXED_WORKLOAD for 3 s: " + stressTest.StartTest("AVX2_MIXED_WORKLOAD", TimeSpan.FromSeconds(3)));
            StressTestProgress progress;
            // Polls once a second; the :0 format rounds PercentComplete to a whole number, so 66.7
            // prints as 67.
            do
            {
                Thread.Sleep(1000);
                progress = stressTest.GetStatus();
                Console.WriteLine($"  {progress.Status}, {progress.PercentComplete:0}% complete, passed: {progress.Passed}");
            }
            while (progress.Status == StressTestStatus.Running);

            var profiles = new Xtu3ProfilesModel();
            profiles.Initialize();
            profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Quiet" }, out _);
            profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Fast" }, out string fastId);
            profiles.CreateProfile(new XtuTuningProfile { ProfileName = "Scratch" }, out string scratchId);
            profiles.RenameProfile(fastId, "Faster");
            profiles.DeleteProfile(scratchId);
            Console.WriteLine("Profiles: " + string.Join(", ", profiles.GetProfiles().Select(p => p.ProfileName)));

            var monitoring = new Xtu3MonitoringModel(false);
            List<BasicMonitor> monitors = monitoring.GetAvailableMonitors();
            // A direct cast, so it throws InvalidCastException if client.Monitoring is some other
            // implementation.
            var service = (ClientMonitoringLibrary)client.Monitoring;
            monitoring.UpdateMonitorPollingPeriod(200);
            monitoring.StartMonitorPolling();
            monitoring.Start();
            for (int poll = 1; poll <= 3; poll++)
            {
                foreach (ClientMonitor temperature in service.GetAvailableMonitors())
                {
                    // Pushes 45, 50 and 55 to every monitor the service lists, one value per
                    // round.
                    service.SetReading(temperature.Id, 40 + 5 * poll);
                }
                Thread.Sleep(500);
                Console.WriteLine($"Monitors, poll {poll}:");
                // Reuses the list fetched before polling began; BasicMonitor.Value changes only
                // through UpdateValue, so new readings appear only if those same objects are
                // updated.
                foreach (BasicMonitor monitor in monitors)
                {
                    Console.WriteLine($"  {monitor.DisplayName}: {monitor.Value.ToString(monitor.FormatString)}{monitor.Units} (max {monitor.Maximum})");
                }
            }

            // Shuts down in reverse of the start order: the model, then polling, then the stress
            // test.
            monitoring.Stop();
            monitoring.StopMonitorPolling();
            stressTest.Close();
        }
    }
}
