// Stand-in for the XTU client SDK: IronCity.Core.Client.StressTesting.StressTestStatus, the state of the current test.
using System;

namespace IronCity.Core.Client.StressTesting
{
    public class StressTestStatus
    {
        public StressTestState TestState { get; set; }
        public TimeSpan TimeElapsed { get; set; }
        public TimeSpan TimeRemaining { get; set; }
        public bool ThrottlingDetected { get; set; }
        public int ThrottleEvents { get; set; }
    }
}
