// Stands in for the publisher SDK's (PSDK) analytics service. Nothing is sent: each event is printed
// and kept in PsdkLog.Calls (service "Analytics").
namespace TabTale.Analytics
{
    public class PsdkAnalyticsService
    {
        /// <summary>One step of the first-time tutorial; status tells whether it started or completed.</summary>
        public void TutorialStep(bool isMandatory, int index, string stepName, string status)
        {
            TabTale.Plugins.PSDK.PsdkLog.Record("Analytics", "TutorialStep", isMandatory, index, stepName, status);
        }
    }
}
