// Stand-in for the XTU client SDK: Intel.Overclocking.SDK.Event.IEventBroadcastLibrary, the service's events.
namespace Intel.Overclocking.SDK.Event
{
    public interface IEventBroadcastLibrary
    {
        event MonitorStateChangeDelegate OnMonitorStateChanged;
    }
}
