// Stands in for the publisher SDK's (PSDK) ads: rewarded video and the location manager that shows
// interstitials at the app's locations. No ad is ever available unless a test says so
// (AdAvailable / InterstitialAvailable); a shown ad is used up. Calls go to PsdkLog.Calls
// (services "RewardedAds", "LocationManager").
using System;
using TabTale.Publishing;

namespace TabTale.Publishing
{
    /// <summary>The app's places where the SDK may show something.</summary>
    public enum ApplicationLocation
    {
        AppLoaded,
        Other,
    }

    /// <summary>What the SDK showed at a location, given when it closes.</summary>
    public class LocationResult
    {
        public ApplicationLocation location;
        public string locationName;
        /// <summary>Whether something (an ad) was shown there.</summary>
        public bool sourceAssigned;
    }
}

namespace TabTale.Plugins.PSDK
{
    public class PsdkRewardedAdsService
    {
        /// <summary>Test switch: one rewarded video is ready. Off by default; showing it uses it up.</summary>
        public bool AdAvailable { get; set; }
        /// <summary>Test switch: the next shown video is watched to the end (else closed early).</summary>
        public bool NextAdWatched { get; set; }

        /// <summary>Raised when a shown video closes: true when it was watched to the end (reward due).</summary>
        public event Action<bool> onRewardedAdClosed;

        public bool IsAdReady()
        {
            return AdAvailable;
        }

        /// <summary>Shows a video if one is ready; false when none is.</summary>
        public bool ShowAd()
        {
            PsdkLog.Record("RewardedAds", "ShowAd", AdAvailable);
            if (!AdAvailable) return false;
            AdAvailable = false;
            bool watched = NextAdWatched;
            NextAdWatched = false;
            if (onRewardedAdClosed != null) onRewardedAdClosed(watched);
            return true;
        }
    }

    public class PsdkLocationManagerService
    {
        /// <summary>Test switch: one interstitial is ready. Off by default; showing it uses it up.</summary>
        public bool InterstitialAvailable { get; set; }

        /// <summary>Raised when a location's show is over (also when nothing was shown).</summary>
        public event Action<LocationResult> onLocationClosed;

        /// <summary>The app reaches a location; returns whether an ad was shown there.</summary>
        public bool ReportLocation(string location)
        {
            bool shown = InterstitialAvailable;
            InterstitialAvailable = false;
            PsdkLog.Record("LocationManager", "ReportLocation", location, shown);
            LocationResult result = new LocationResult
            {
                location = location == "appLoaded" ? ApplicationLocation.AppLoaded : ApplicationLocation.Other,
                locationName = location,
                sourceAssigned = shown,
            };
            if (onLocationClosed != null) onLocationClosed(result);
            return shown;
        }
    }
}
