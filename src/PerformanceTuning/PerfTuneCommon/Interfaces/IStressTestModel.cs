using System;
using System.Collections.Generic;

using PerfTuneCommon.DataClasses;

namespace PerfTuneCommon.Interfaces
{
    /// <summary>
    /// The stress tests the service offers, and the one it runs.
    /// </summary>
    public interface IStressTestModel
    {
        bool Initialize();
        List<StressTest> GetAvailableTests();
        bool StartTest(string testId, TimeSpan duration);
        bool StopTest();
        StressTestProgress GetStatus();
        void Close();
    }
}
