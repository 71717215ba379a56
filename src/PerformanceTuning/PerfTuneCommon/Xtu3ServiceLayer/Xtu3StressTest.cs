/*
 * Wraps the client stress-testing service for IStressTestModel. Initialize must run first: it
 * resolves the service and copies each available test into a StressTest whose Id is the name of
 * the test's type. StartTest maps that name back to a type, GetStatus translates the service's
 * current state into a StressTestProgress, and Close cancels any test that is running.
 */
using System;
using System.Collections.Generic;

using IronCity.Common;
using IronCity.Core.Client;
using IronCity.Core.Client.StressTesting;

using PerfTuneCommon;
using PerfTuneCommon.DataClasses;
using PerfTuneCommon.Interfaces;

namespace Xtu3ServiceLayer
{
    public class Xtu3StressTestModel : IStressTestModel
    {
        /// <summary>
        /// Each Initialize call appends to this list, so a second call duplicates the entries.
        /// </summary>
        List<StressTest> availableTests = new List<StressTest>();
        IClientStressTesting stressTesting;

        public bool Initialize()
        {
            stressTesting = IronCity.Common.IoC.Resolve<IClientLibrary>().StressTesting;

            foreach (StressTestInfo testInfo in stressTesting.AvailableTests)
            {
                availableTests.Add(new StressTest()
                {
                    Id = testInfo.TestType.ToString(),
                    Description = testInfo.Description,
                    Name = testInfo.Name
                });
            }

            return true;
        }

        public List<StressTest> GetAvailableTests()
        {
            return availableTests;
        }

        public bool StartTest(string testId, TimeSpan duration)
        {
            StressTestType testType = StressTestType.NONE;
            bool retVal = false;

            // Only these five type names are recognized. Any other Id leaves the type at NONE, and
            // the method returns false without calling the service.
            if (testId == StressTestType.PLL_MAX.ToString())
                testType = StressTestType.PLL_MAX;
            if (testId == StressTestType.FLL_MAX.ToString())
                testType = StressTestType.FLL_MAX;
            if (testId == StressTestType.AVX2_MIXED_WORKLOAD.ToString())
                testType = StressTestType.AVX2_MIXED_WORKLOAD;
            if (testId == StressTestType.AVX512_MIXED_WORKLOAD.ToString())
                testType = StressTestType.AVX512_MIXED_WORKLOAD;
            if (testId == StressTestType.MEMORY_MAX.ToString())
                testType = StressTestType.MEMORY_MAX;


            if (testType != StressTestType.NONE)
                retVal = stressTesting.StartTest(testType, duration);

            return retVal;
        }

        public bool StopTest()
        {
            // Returns true whatever the cancellation does.
            stressTesting.CancelTest();
            return true;
        }

        public StressTestProgress GetStatus()
        {
            var runningStatus = stressTesting.CurrentStatus;
            var progress = new StressTestProgress();

            switch (stressTesting.CurrentStatus.TestState)
            {
                // When no test is running the result is reported as Completed with Passed false.
                case StressTestState.NotRunning:
                    progress.Status = PerfTuneCommon.DataClasses.StressTestStatus.Completed;
                    progress.Passed = false; // No tests state lets the UI know to abort gracefully when we cancel a test
                    break;
                // A failed test leaves Passed, PercentComplete and the throttling fields at their
                // defaults.
                case StressTestState.Failed:
                    progress.Status = PerfTuneCommon.DataClasses.StressTestStatus.Failed;
                    break;
                case StressTestState.Passed:
                    progress.Status = PerfTuneCommon.DataClasses.StressTestStatus.Completed;
                    progress.Passed = true;
                    progress.PercentComplete = 100;
                    progress.ThrottlingDetected = runningStatus.ThrottlingDetected;
                    progress.ThrottleEvents = runningStatus.ThrottleEvents;
                    break;
                case StressTestState.Running:
                    // Progress is elapsed time over total time: 30 s elapsed and 90 s remaining
                    // give 100 × 30 / 120 = 25.
                    progress.PercentComplete = ((100 * runningStatus.TimeElapsed.TotalSeconds) / 
                                                (runningStatus.TimeElapsed.TotalSeconds + runningStatus.TimeRemaining.TotalSeconds));
                    progress.Status = PerfTuneCommon.DataClasses.StressTestStatus.Running;
                    progress.ThrottlingDetected = runningStatus.ThrottlingDetected;
                    progress.ThrottleEvents = runningStatus.ThrottleEvents;
                    break;
            }

            return progress;
        }

        public void Close()
        {
            // The service is null when Initialize was never called, and then there is nothing to
            // cancel.
            if (stressTesting != null)
            {
                stressTesting.CancelTest();
            }
        }
    }
}
