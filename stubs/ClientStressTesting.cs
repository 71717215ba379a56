// Stand-in for the XTU client SDK: the stress testing of ClientLibrary. It puts no load on the machine: the status
// follows the clock, and its caller makes the test fail or records a throttle event, as the hardware would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace IronCity.Core.Client.StressTesting
{
    public class ClientStressTesting : IClientStressTesting
    {
        private bool started;
        private bool failed;
        private int throttleEvents;
        private DateTime startTime;
        private TimeSpan duration;

        public List<StressTestInfo> AvailableTests
        {
            get
            {
                return Enum.GetValues(typeof(StressTestType)).Cast<StressTestType>()
                    .Where(type => type != StressTestType.NONE)
                    .Select(type => new StressTestInfo { TestType = type, Name = type.ToString().Replace('_', ' '), Description = $"Stresses the system with the {type} workload." })
                    .ToList();
            }
        }

        /// <summary>
        /// Running until the duration has passed, then Passed; Failed once failed; NotRunning before a start and after a cancel.
        /// </summary>
        public StressTestStatus CurrentStatus
        {
            get
            {
                TimeSpan elapsed = started ? DateTime.UtcNow - startTime : TimeSpan.Zero;
                if (elapsed > duration)
                {
                    elapsed = duration;
                }
                StressTestState state = !started ? StressTestState.NotRunning
                    : failed ? StressTestState.Failed
                    : elapsed < duration ? StressTestState.Running
                    : StressTestState.Passed;
                return new StressTestStatus
                {
                    TestState = state,
                    TimeElapsed = elapsed,
                    TimeRemaining = duration - elapsed,
                    ThrottlingDetected = throttleEvents > 0,
                    ThrottleEvents = throttleEvents
                };
            }
        }

        /// <summary>
        /// Starts a test; refuses while one runs.
        /// </summary>
        public bool StartTest(StressTestType testType, TimeSpan duration)
        {
            if (CurrentStatus.TestState == StressTestState.Running)
            {
                return false;
            }
            started = true;
            failed = false;
            throttleEvents = 0;
            startTime = DateTime.UtcNow;
            this.duration = duration;
            return true;
        }

        public void CancelTest()
        {
            started = false;
        }

        /// <summary>
        /// Makes the running test fail.
        /// </summary>
        public void FailTest()
        {
            failed = true;
        }

        public void RecordThrottleEvent()
        {
            throttleEvents++;
        }
    }
}
