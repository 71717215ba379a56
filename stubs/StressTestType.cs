// Stand-in for the XTU client SDK: IronCity.Core.Client.StressTesting.StressTestType.
namespace IronCity.Core.Client.StressTesting
{
    public enum StressTestType
    {
        NONE,
        PLL_MAX,
        FLL_MAX,
        AVX2_MIXED_WORKLOAD,
        AVX512_MIXED_WORKLOAD,
        MEMORY_MAX
    }
}
