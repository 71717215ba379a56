// Stand-in for the XTU client SDK: the event library of ClientLibrary; monitoring raises its state changes.
namespace Intel.Overclocking.SDK.Event
{
    public class ClientEventBroadcastLibrary : IEventBroadcastLibrary
    {
        public event MonitorStateChangeDelegate OnMonitorStateChanged;

        internal void RaiseMonitorStateChanged(bool status)
        {
            OnMonitorStateChanged?.Invoke(status);
        }
    }
}
