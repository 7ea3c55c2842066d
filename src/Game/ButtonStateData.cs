using System.Collections.Generic;

namespace Game
{
    /// <summary>The item buttons' states for the visit (what a watched video unlocked); cleared with the RV releases.</summary>
    public class ButtonStateData
    {
        public static ButtonStateData Instance { get; } = new ButtonStateData();

        public readonly Dictionary<string, int> States = new Dictionary<string, int>();

        public void Clear()
        {
            States.Clear();
        }
    }
}
