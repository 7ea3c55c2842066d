/*
 * Maps each SpaCategory to its follow-up step, resource paths, icon names, mask names and a paint
 * layer. Each lookup covers only some categories. Unlisted ones get an empty string, except
 * GetTaskSpriteName, which returns the text "null", and GetNext, which returns None.
 */
using UnityEngine;

public static class SpaCategoryExtensions
{
    /// <summary>
    /// Two chains are defined: Cleanser to Mask to Mix, and Cleanser_Boy to Pimple to Mix_Boy.
    /// Every other value, including Mix and Mix_Boy, returns None, which ends a chain.
    /// </summary>
    public static SpaCategory GetNext(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser: return SpaCategory.Mask;
            case SpaCategory.Mask: return SpaCategory.Mix;
            case SpaCategory.Cleanser_Boy: return SpaCategory.Pimple;
            case SpaCategory.Pimple: return SpaCategory.Mix_Boy;
            default:
                return SpaCategory.None;
        }
    }

    /// <summary>
    /// Mix, Mix_Boy and None have no type name and return an empty string.
    /// </summary>
    public static string GetTypeName(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser: return "cleanser";
            case SpaCategory.Cleanser_Boy: return "cleanser_boy";
            case SpaCategory.Mask: return "mask";
            case SpaCategory.Pimple: return "pimple";
            case SpaCategory.Nosestrip: return "nosestrip";
            case SpaCategory.Steam: return "steam";
            case SpaCategory.Steam_Boy: return "steam_boy";
            case SpaCategory.Pouch: return "pouch";
            case SpaCategory.Concealer: return "concealer";
            case SpaCategory.Perfume: return "perfume";
        }

        return string.Empty;
    }

    /// <summary>
    /// Unlike GetTypeName, this also covers Mix and Mix_Boy. Cleanser and Cleanser_Boy map to
    /// "cleaner" paths as written here.
    /// </summary>
    public static string GetPlantName(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser: return "spa_plant/cleaner";
            case SpaCategory.Cleanser_Boy: return "spa_plant/cleaner_boy";
            case SpaCategory.Mask: return "spa_plant/mask";
            case SpaCategory.Pimple: return "spa_plant/pimple";
            case SpaCategory.Nosestrip: return "spa_plant/nosestrip";
            case SpaCategory.Steam: return "spa_plant/steam";
            case SpaCategory.Steam_Boy: return "spa_plant/steam_boy";
            case SpaCategory.Pouch: return "spa_plant/pouch";
            case SpaCategory.Concealer: return "spa_plant/concealer";
            case SpaCategory.Perfume: return "spa_plant/perfume";
            case SpaCategory.Mix: return "spa_plant/mix";
            case SpaCategory.Mix_Boy: return "spa_plant/mix_boy";
        }

        return string.Empty;
    }

    /// <summary>
    /// Mix reuses the girl steamer icon and Mix_Boy the boy steamer icon, so they share sprites
    /// with Steam and Steam_Boy.
    /// </summary>
    public static string GetSpriteName_Normal(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser: return "spa_category/girl_icon_facialcleanser";
            case SpaCategory.Cleanser_Boy: return "spa_category/boy_icon_facialcleanser";
            case SpaCategory.Mask: return "spa_category/girl_icon_creammask";
            case SpaCategory.Pimple: return "spa_category/girl_icon_acnepopper";
            case SpaCategory.Nosestrip: return "spa_category/boy_icon_cleansingstrip";
            case SpaCategory.Steam:
            case SpaCategory.Mix:
                return "spa_category/girl_icon_face_steamer";
            case SpaCategory.Steam_Boy:
            case SpaCategory.Mix_Boy:
                return "spa_category/boy_icon_face_steamer";
            case SpaCategory.Pouch: return "spa_category/boy_icon_eyedarkcircleremover";
            case SpaCategory.Concealer: return "spa_category/boy_icon_concealer";
            case SpaCategory.Perfume: return "spa_category/girl_icon_perfume";
        }

        return string.Empty;
    }

    /// <summary>
    /// Unmapped categories, including Mix and Mix_Boy, return the four-letter string "null". That
    /// is not a null reference, so an empty-string check does not catch it.
    /// </summary>
    public static string GetTaskSpriteName(this SpaCategory category)
    {
        switch (category)
        {
            case SpaCategory.Cleanser: return "UI/spa/girl_icon_facialcleanser";
            case SpaCategory.Cleanser_Boy: return "UI/spa/boy_icon_facialcleanser";
            case SpaCategory.Mask: return "UI/spa/girl_icon_creammask";
            case SpaCategory.Pimple: return "UI/spa/girl_icon_acnepopper";
            case SpaCategory.Nosestrip: return "UI/spa/boy_icon_cleansingstrip";
            case SpaCategory.Steam: return "UI/spa/girl_icon_face_steamer";
            case SpaCategory.Steam_Boy: return "UI/spa/boy_icon_face_steamer";
            case SpaCategory.Pouch: return "UI/spa/boy_icon_eyedarkcircleremover";
            case SpaCategory.Concealer: return "UI/spa/boy_icon_concealer";
            case SpaCategory.Perfume: return "UI/spa/girl_icon_perfume";
        }

        return "null";
    }

    /// <summary>
    /// The layer is 300 plus the enum's underlying value, so a value of 2 gives 302. Categories get
    /// separate layers as long as their underlying values differ.
    /// </summary>
    public static int GetPaintLayer(this SpaCategory category)
    {
        return 300 + ((int)category);
    }

    /// <summary>
    /// pIsGirl picks between the Spa and Spa_boy folders. Girl and boy variants of Cleanser and of
    /// Steam map to the same pair. Pimple, Perfume, Mix and Mix_Boy return an empty string.
    /// </summary>
    public static string GetMaskName(this SpaCategory category, bool pIsGirl)
    {
        switch (category)
        {
            case SpaCategory.Cleanser: return pIsGirl ? "Spa/cleanser_002" : "Spa_boy/stains";
            case SpaCategory.Cleanser_Boy: return pIsGirl ? "Spa/cleanser_002" : "Spa_boy/stains";
            case SpaCategory.Mask: return pIsGirl ? "Spa/mask_004" : "Spa_boy/mask";
            case SpaCategory.Nosestrip: return pIsGirl ? "Spa/noseStrip_001" : "Spa_boy/noseStrip_001";
            case SpaCategory.Steam: return pIsGirl ? "Spa/steam_001" : "Spa_boy/steam_001";
            case SpaCategory.Steam_Boy: return pIsGirl ? "Spa/steam_001" : "Spa_boy/steam_001";
            case SpaCategory.Pouch: return pIsGirl ? "Spa/pouch_001" : "Spa_boy/eyebags";
            case SpaCategory.Concealer: return pIsGirl ? "Spa/concealer" : "Spa_boy/freckle";
        }

        return string.Empty;
    }
}
