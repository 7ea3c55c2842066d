// Stands in for the publisher SDK's (PSDK) audience service, which is told the player's birth year
// (from the age gate). The year is kept; calls go to PsdkLog.Calls (service "Audience").
namespace TabTale.Plugins.PSDK
{
    public class PsdkAudience
    {
        /// <summary>The birth year last given, or 0 when none was.</summary>
        public int BirthYear { get; private set; }

        public void SetBirthYear(int year)
        {
            BirthYear = year;
            PsdkLog.Record("Audience", "SetBirthYear", year);
        }
    }
}
