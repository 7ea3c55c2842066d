/*
 * Static lookup tables keyed by WGPhotoType: the code embedded in animator names, how many
 * groomsmen and bridesmaids appear, and how many poses each type has. Type_0104 and Type_0204
 * share code 005 and differ only in which side gets four extras. Unlisted types fall back to an
 * empty code, no extras and one pose.
 */
using UnityEngine;

public class WGPhotoConfig
{
    public static string GetAnimationString(Game.WeddingGame.WGPhotoType type)
    {
        switch (type)
        {
            case Game.WeddingGame.WGPhotoType.Type_02:
                return "002";
            case Game.WeddingGame.WGPhotoType.Type_06:
                return "006";
            case Game.WeddingGame.WGPhotoType.Type_0104:
            case Game.WeddingGame.WGPhotoType.Type_0204:
                return "005";
        }
        return string.Empty;
    }

    public static int GetBoyCount(Game.WeddingGame.WGPhotoType type)
    {
        switch (type)
        {
            case Game.WeddingGame.WGPhotoType.Type_06:
                return 2;
            case Game.WeddingGame.WGPhotoType.Type_0104:
                return 4;
        }
        return 0;
    }

    public static int GetGirlCount(Game.WeddingGame.WGPhotoType type)
    {
        switch (type)
        {
            case Game.WeddingGame.WGPhotoType.Type_06:
                return 2;
            case Game.WeddingGame.WGPhotoType.Type_0204:
                return 4;
        }
        return 0;
    }

    /// <summary>
    /// Type_02 and Type_06 get the same index ranges that GetShootTime distinguishes.
    /// </summary>
    public static int GetPoseCount(Game.WeddingGame.WGPhotoType type)
    {
        switch (type)
        {
            case Game.WeddingGame.WGPhotoType.Type_02:
                return 3;
            case Game.WeddingGame.WGPhotoType.Type_06:
                return 2;
        }
        return 1;
    }
}
