/*
 * Tests check that the stress-test model lists, starts, reports and cancels the tests the
 * registered client library offers. Each test gets a fresh client and a model initialized in the
 * constructor. The client's stress-testing service is cast to its concrete type so that tests can
 * inject a throttle event or a failure while a test runs. Timed runs are polled through
 * `Services.WaitUntil`, which gives up after ten seconds.
 */
using System;
using System.Linq;

using IronCity.Core.Client;
using IronCity.Core.Client.StressTesting;

using PerfTuneCommon.DataClasses;

using Xtu3ServiceLayer;

using Xunit;

namespace PerfTuneCommon.Tests
{
    public class StressTestTests
    {
        private readonly ClientLibrary client = Services.Register();
        private readonly Xtu3StressTestModel stressTest = new Xtu3StressTestModel();

        public StressTestTests()
        {
            stressTest.Initialize();
        }

        /// <summary>
        /// The cast exposes `RecordThrottleEvent` and `FailTest`, which the interface does not
        /// offer.
        /// </summary>
        private ClientStressTesting Service => (ClientStressTesting)client.StressTesting;

        [Fact]
        public void GetAvailableTests_GivesOneTestForEachTheClientOffers_ItsIdTheTestType()
        {
            // Both sequences must match in order, with each test's id being its client test type
            // and its name and description copied unchanged.
            Assert.Equal(
                client.StressTesting.AvailableTests.Select(t => $"{t.TestType}|{t.Name}|{t.Description}"),
                stressTest.GetAvailableTests().Select(t => $"{t.Id}|{t.Name}|{t.Description}"));
        }

        [Fact]
        public void StartTest_WithAnUnknownId_GivesFalseAndStartsNothing()
        {
            // NONE is not among the offered tests, so the start is refused and the client stays
            // not running.
            Assert.False(stressTest.StartTest(StressTestType.NONE.ToString(), TimeSpan.FromMinutes(1)));

            Assert.Equal(StressTestState.NotRunning, client.StressTesting.CurrentStatus.TestState);
        }

        [Fact]
        public void GetStatus_WhileRunning_GivesThePercentElapsedAndTheThrottling()
        {
            Assert.True(stressTest.StartTest(StressTestType.PLL_MAX.ToString(), TimeSpan.FromSeconds(30)));
            Service.RecordThrottleEvent();

            // At most ten seconds of a thirty-second run can pass before this succeeds, so the
            // percentage stays near a third; the bound of 50 leaves slack, and the lower bound of
            // `double.Epsilon` requires strictly positive progress.
            Assert.True(Services.WaitUntil(() => stressTest.GetStatus().PercentComplete > 0));
            StressTestProgress progress = stressTest.GetStatus();
            Assert.Equal(PerfTuneCommon.DataClasses.StressTestStatus.Running, progress.Status);
            Assert.InRange(progress.PercentComplete, double.Epsilon, 50);
            Assert.True(progress.ThrottlingDetected);
            // The single injected throttle event must be counted exactly once.
            Assert.Equal(1, progress.ThrottleEvents);
        }

        [Fact]
        public void GetStatus_WhenDone_IsCompletedAndPassed()
        {
            // At 200 milliseconds the run finishes well within the polling limit.
            Assert.True(stressTest.StartTest(StressTestType.MEMORY_MAX.ToString(), TimeSpan.FromMilliseconds(200)));

            Assert.True(Services.WaitUntil(() => stressTest.GetStatus().Status != PerfTuneCommon.DataClasses.StressTestStatus.Running));
            StressTestProgress progress = stressTest.GetStatus();
            Assert.Equal(PerfTuneCommon.DataClasses.StressTestStatus.Completed, progress.Status);
            Assert.True(progress.Passed);
            Assert.Equal(100, progress.PercentComplete);
        }

        [Fact]
        public void GetStatus_WhenTheTestFailed_IsFailed()
        {
            Assert.True(stressTest.StartTest(StressTestType.FLL_MAX.ToString(), TimeSpan.FromMinutes(1)));
            // The failure shows up at once: the status is read without waiting.
            Service.FailTest();

            StressTestProgress progress = stressTest.GetStatus();
            Assert.Equal(PerfTuneCommon.DataClasses.StressTestStatus.Failed, progress.Status);
            Assert.False(progress.Passed);
        }

        [Fact]
        public void StopTestAndClose_CancelTheTest()
        {
            // The same start-and-cancel check runs for `StopTest` and then for `Close`; `Close`
            // comes last, so no test is started after it.
            foreach (Action cancel in new Action[] { () => stressTest.StopTest(), stressTest.Close })
            {
                Assert.True(stressTest.StartTest(StressTestType.AVX2_MIXED_WORKLOAD.ToString(), TimeSpan.FromMinutes(1)));

                cancel();

                StressTestProgress progress = stressTest.GetStatus();
                // A cancelled run is reported as completed but not passed, unlike a failed one.
                Assert.Equal(PerfTuneCommon.DataClasses.StressTestStatus.Completed, progress.Status);
                Assert.False(progress.Passed);
            }
        }
    }
}
