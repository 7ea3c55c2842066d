using TabTale;
using UnityEngine;

namespace Game.Dressup
{
    /// <summary>
    /// PP组的可选状态
    /// </summary>
    public enum PpState
    {
        Left, // 最左边
        Middle, //中间
        Right, //最右边
        NotMiddle, // left or right: the makeup scene's start state before a partner is chosen
    }
    
    public static class DressupStaticData
    {
        /// <summary>
        /// Shared static state. It outlives this view and starts as Left until a walk changes it.
        /// </summary>
        public static PpState CurPpState = PpState.Left;
    }
}
