/*
 * Describes one dance step page and derives its texture path, animator clip names and item ID from
 * its type and index. Classical pages go through classical_IndexArray for the texture and clip
 * names, while other types use the index directly.
 */
namespace Game.Wedding
{
    internal class StepCountItem
    {
        public ContestStepItem itemButton;
        public int count;
    }

    public class ContestStepData
    {
        //需要前端去匹配动画
        static public int[] classical_IndexArray = new int[] { 7, 8, 3, 4, 9, 12, 1, 2, 5, 10, 11, 6 };
        public WeddingStepType type; //类型
        /// <summary>
        /// 1-based; for Classical, classical_IndexArray[index - 1] throws outside 1 to 12.
        /// </summary>
        public int index; // 页码 1～12
        public int[] keyFrames; //关键帧的数据  帧/60000
        public int totalFrame;

        #region 属性

        public string TexturePath
        {
            get
            {
                if (type == WeddingStepType.Classical)//古典
                {
                    // E.g. Classical index 1 maps to 7 and gives "dancestep/classical_07"; a
                    // Modern index 3 gives "dancestep/modern_03".
                    return string.Format("dancestep/{0}_{1:D2}", type.GetName(), classical_IndexArray[index - 1]);
                }
                return string.Format("dancestep/{0}_{1:D2}", type.GetName(), index);
            }
        }

        #endregion

        #region public

        /// <summary>
        /// player02 is the groom's clip and player01 the bride's; any type other than Classical,
        /// Modern and Clap gives an empty string.
        /// </summary>
        public string GetBoyAnimationName()
        {
            switch (type)
            {
                case WeddingStepType.Classical:
                    return string.Format("dance_c_{0:D2}_player02", classical_IndexArray[index - 1]);
                case WeddingStepType.Modern:
                case WeddingStepType.Clap:
                    return string.Format("dance_s_{0:D2}_player02", index);
            }
            return string.Empty;
        }

        public string GetGirlAnimationName()
        {
            switch (type)
            {
                case WeddingStepType.Classical:
                    return string.Format("dance_c_{0:D2}_player01", classical_IndexArray[index - 1]);
                case WeddingStepType.Modern:
                case WeddingStepType.Clap:
                    return string.Format("dance_s_{0:D2}_player01", index);
            }
            return string.Empty;
        }

        public string GetItemID()
        {
            // Not remapped, even for Classical: index 1 gives "classical_001".
            return string.Format("{0}_{1:D3}", type.GetName(), index);
        }

        #endregion
    }
}
