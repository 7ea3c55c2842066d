/*
 * Builds lowercase names, localization keys, icon paths and IDs for dancers from a step type and
 * an index.
 */
using ZenmeNia.Localization;

namespace Game.Wedding
{
    public static class WeddingStepTypeExtensions
    {
        public static string GetName(this WeddingStepType type)
        {
            // E.g. Classical gives "classical".
            return type.ToString().ToLower();
        }

        public static string GetDancerName(this WeddingStepType type, int index)
        {
            // Every non-classical type shares the modern key, e.g. Modern with 5 gives
            // txt_dancer_modern_005.
            var name = type == WeddingStepType.Classical ? "classical" : "modern";
            return CocoLocalization.Get($"txt_dancer_{name}_{index:D3}");
        }
        public static string GetDancerIconPath(this WeddingStepType type, int index)
        {
            if (type == WeddingStepType.Classical)
            {
                // Icon numbers pad to two digits, e.g. icon_classical05, while IDs pad to three.
                return $"sprite/icon_classical{index:D2}";
            }
            return $"sprite/icon_modern{index:D2}";
        }
        public static string GetID(this WeddingStepType type, int index)
        {
            if (type == WeddingStepType.Classical)
            {
                return $"classical_dancer_{index:D3}";
            }
            return $"modern_dancer_{index:D3}";
        }

    }
}
