/*
 * Scene, store-pack and UI-button ids as enums; each starts with None at value 0, the default of
 * an unset field.
 */
namespace Game
{
    // The ids are the game's own; the framework takes them as they are.
    public enum CocoSceneID
    {
        /// <summary>
        /// CocoSceneID is saved as an int in GameRecordStateData.CurSceneId, so reordering these
        /// values changes what a saved scene id means.
        /// </summary>
        None,
        CoverPage,
        Intro,
        Map,
        DressUp,
        DressUpSecondary,
        MakeUp,
        Spa,
        WeddingDance,
    }

    public enum CocoStoreID
    {
        None,
        FullVersion,
        NoAds,
        AllItems,
        AllFashion,
        Cake,
        DanceMoves,
        FixPack,
        Makeup,
        OnceItemPack,
        PhotoDressup,
        Spa,
        SpecialOffer,
    }

    public enum CocoUIButtonID
    {
        None,
        Common_Complete,
        Popup_Close,
        Wedding_Popup_Back,
        Wedding_Popup_Close,
        Wedding_Popup_OK,
    }
}
