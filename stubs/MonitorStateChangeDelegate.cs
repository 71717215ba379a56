// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Event.MonitorStateChangeDelegate.
namespace Intel.Overclocking.SDK.Event
{
    public delegate void MonitorStateChangeDelegate(bool status);
}
