// Stands in for the publisher SDK's (PSDK) notifications service: the app asks to register for
// notifications; the request is kept (PsdkLog.Calls, service "Notifications"), nothing is shown.
namespace TabTale.Plugins.PSDK
{
    public class PsdkNotificationsService
    {
        public bool Registered { get; private set; }

        public void RegisterForNotifications()
        {
            Registered = true;
            PsdkLog.Record("Notifications", "RegisterForNotifications");
        }
    }
}
