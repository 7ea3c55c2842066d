/*
 * Holds shared string keys: three store text keys and five popup path names, as static fields that
 * callers read without an instance.
 */
using UnityEngine;

namespace Game {
    public class CocoStoreKey
    {
        public static string Store_Name_Ads_Removed = "txt_store_no_ads";
        public static string Store_Name_NoAds = "txt_store_remove_ads";
        public static string Store_txt_Unlocked = "txt_store_product_unlocked";

        /// <summary>
        /// These popup names are plain static strings, not readonly, so any code can reassign them
        /// at runtime.
        /// </summary>
        public static string MainStorePopupPath = "Store_Main";
        public static string MiniStorePopupPath = "Store_Mini";
        public static string MiniStoreFullVersionPopupPath = "Store_Mini_FullVersion";
        public static string SceneLockPopupPath = "Store_SceneLock";
        public static string NoInternetPopupPath = "Popup_NoInternet";
    }
}
