// Stand-in for the XTU client SDK: IronCity.Core.Client.StressTesting.StressTestInfo, a test the service offers.
namespace IronCity.Core.Client.StressTesting
{
    public class StressTestInfo
    {
        public StressTestType TestType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
