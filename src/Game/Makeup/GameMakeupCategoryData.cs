/*
 * Plain data record for one makeup category: its enum value, icon sprite paths and the path of its
 * item prefab.
 */
namespace Game.Makeup
{
    public class GameMakeupCategoryData
    {
        public GameMakeupCategory Category;
        public string IconNormalPath;
        public string IconSelectedPath;
        public string ItemPrefabsPath;
    }
}
