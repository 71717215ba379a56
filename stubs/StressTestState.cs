// Stand-in for the XTU client SDK: IronCity.Core.Client.StressTesting.StressTestState.
namespace IronCity.Core.Client.StressTesting
{
    public enum StressTestState
    {
        NotRunning,
        Running,
        Passed,
        Failed
    }
}
