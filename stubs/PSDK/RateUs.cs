// Stands in for the publisher's rate-us service. It remembers (in PlayerPrefs) that the player rated the
// app or asked never to be asked again; the game then stops offering its rate-us popup.
using UnityEngine;

namespace TabTale
{
    public interface IRateUsService
    {
    }

    public class RateUsService : IRateUsService
    {
        private const string NeverShowKey = "RateUsService.NeverShow";

        public bool NeverShow
        {
            get { return PlayerPrefs.GetInt(NeverShowKey, 0) == 1; }
            set
            {
                PlayerPrefs.SetInt(NeverShowKey, value ? 1 : 0);
                PlayerPrefs.Save();
                TabTale.Plugins.PSDK.PsdkLog.Record("RateUs", "NeverShow", value);
            }
        }
    }
}
