// Stands in for the publisher SDK's (PSDK) entry point and event hub: PSDKMgr hands out the SDK's
// services, PsdkEventSystem tells when the SDK is ready. Nothing goes to a network; see each service.
using System;
using TabTale.Analytics;
using TabTale.SharedServices.AppTransactionService;

namespace TabTale.Plugins.PSDK
{
    public class PSDKMgr
    {
        private static PSDKMgr _instance;

        public static PSDKMgr Instance
        {
            get { return _instance ?? (_instance = new PSDKMgr()); }
        }

        /// <summary>For tests: a fresh SDK (new services, test switches off, ready cleared) and an empty call log.</summary>
        public static void Reset()
        {
            _instance = new PSDKMgr();
            PsdkEventSystem.Reset();
            PsdkLog.Calls.Clear();
        }

        private readonly PsdkAnalyticsService _analytics = new PsdkAnalyticsService();
        private readonly PsdkConsentService _consent = new PsdkConsentService();
        private readonly PsdkAudience _audience = new PsdkAudience();
        private readonly PsdkRewardedAdsService _rewardedAds = new PsdkRewardedAdsService();
        private readonly PsdkLocationManagerService _locationManager = new PsdkLocationManagerService();
        private readonly PsdkBillingService _billing = new PsdkBillingService();
        private readonly PsdkNotificationsService _notifications = new PsdkNotificationsService();

        public bool IsReady { get; private set; }

        /// <summary>Starts the SDK (the app calls it once at start): it is ready at once and says so.</summary>
        public void Setup()
        {
            if (IsReady) return;
            IsReady = true;
            PsdkLog.Record("PSDKMgr", "Setup");
            PsdkEventSystem.Instance.RaisePsdkReady();
        }

        public PsdkAnalyticsService GetAnalyticsService() { return _analytics; }
        public PsdkConsentService GetConsentService() { return _consent; }
        public PsdkAudience GetAudience() { return _audience; }
        public PsdkRewardedAdsService GetRewardedAdsService() { return _rewardedAds; }
        public PsdkLocationManagerService GetLocationManagerService() { return _locationManager; }
        public PsdkBillingService GetBillingService() { return _billing; }
        public PsdkNotificationsService GetNotificationsService() { return _notifications; }
    }

    public class PsdkEventSystem
    {
        private static PsdkEventSystem _instance;

        public static PsdkEventSystem Instance
        {
            get { return _instance ?? (_instance = new PsdkEventSystem()); }
        }

        internal static void Reset()
        {
            _instance = null;
        }

        public event Action onPsdkReady;

        internal void RaisePsdkReady()
        {
            if (onPsdkReady != null) onPsdkReady();
        }
    }
}
