// Stand-in for the XTU client SDK: IronCity.Core.Client.StressTesting.IClientStressTesting, the service's stress tests.
using System;
using System.Collections.Generic;

namespace IronCity.Core.Client.StressTesting
{
    public interface IClientStressTesting
    {
        List<StressTestInfo> AvailableTests { get; }
        StressTestStatus CurrentStatus { get; }
        bool StartTest(StressTestType testType, TimeSpan duration);
        void CancelTest();
    }
}
