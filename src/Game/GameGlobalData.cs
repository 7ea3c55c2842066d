/*
 * Keeps game-wide data shared by scenes: screen-size helpers and scene entry state in static
 * fields, role config IDs, scene-to-store mapping, purchase and lock checks, and the scene and
 * coin labels used for analytics. Init builds the role tables, while the scene-store table is
 * built lazily on the first GetSceneStoreID call. Purchase and lock queries go through the
 * injected StoreControl, so it must be set before they are called.
 */
using ZenmeNia;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

namespace Game
{
    public class GameGlobalData : ZenmeNia.CocoGlobalData
    {
        #region static value
        public const float SCREEN_STANDARD_HEIGHT = 768;                                        //标准屏幕高度
        /// <summary>
        /// Evaluated once, when the class's static fields are initialized, so it holds the screen
        /// size at that moment; multiplying before dividing keeps float division, e.g. 1920x1080
        /// gives 768*1920/1080 ≈ 1365.3.
        /// </summary>
        public static float SCREEN_STANDARD_WIDTH = SCREEN_STANDARD_HEIGHT * Screen.width/Screen.height;//768*(16/9)标准屏幕宽度(根据屏幕高度动态计算)
        /// <summary>
        /// These static entry and progress values are shared by every instance and start with the
        /// defaults shown.
        /// </summary>
        public static SceneEntryFrom m_CurSceneEntryFrom = SceneEntryFrom.From_Other;
        public static SceneProgressType m_CurProgressType = SceneProgressType.Progress_2;
        public static SceneEntryFrom m_SpecialSceneEntryFrom = SceneEntryFrom.None;
        #endregion

        #region attribute
        //角色ID对应表
        private Dictionary<GameRoleID, string> m_RoleIDDic;
        //主角角色ID集合
        private List<Pair<GameRoleID, string>> m_MainRoleNames;
        /// <summary>
        /// 场景对应的商店id
        /// </summary>
        private Dictionary<CocoSceneID, CocoStoreID> m_SceneStoreData;

        public bool haveShowRateUs = false;
        public int haveShowCount = 0;

        #endregion

        public GameGlobalData() : base()
        {

        }

        /// <summary>
        /// The base setup runs first, then the role tables and store data are filled.
        /// </summary>
        protected override void Init()
        {
            base.Init();
            InitPlayer();
            InitStoreData();
        }

        /// <summary>
        /// True when the aspect ratio is wider than 16:9, e.g. 2436x1125 ≈ 2.17 gives true and
        /// 1920x1080 gives false.
        /// </summary>
        public static bool IsIphoneX()
        {
            return (float)Screen.width / Screen.height > 1.7777778f;
        }

        public static bool IsSafeArea()
        { 
            return false;
        }

        #region IdTable

        public string GetRoleConfigID(GameRoleID roleId)
        {
            // A missing role is only logged; the lookup below still runs.
            if (!m_RoleIDDic.ContainsKey(roleId))
            {
                Debug.LogErrorFormat("{0}->GetRoleConfigID: role id [{1}] NOT configured! ", GetType().Name, roleId);
            }
            return m_RoleIDDic.GetValue(roleId);
        }

        #endregion
   
        public List<Pair<GameRoleID, string>> MainRoleNames
        {
            get
            {
                return m_MainRoleNames;
            }
        }

        private void InitPlayer()
        {
            // Role IDs map to config ID strings; Add throws on a duplicate key, so each role may
            // appear once.
            m_RoleIDDic = new Dictionary<GameRoleID, string>();
            m_RoleIDDic.Add(GameRoleID.Coco, "coco");
            m_RoleIDDic.Add(GameRoleID.Girl, "Girl");
            m_RoleIDDic.Add(GameRoleID.Boy, "Boy");
            m_RoleIDDic.Add(GameRoleID.Designer, "Designer");
            m_RoleIDDic.Add(GameRoleID.Designer02, "Designer02");

            //主角顺序ID
            m_MainRoleNames = new List<Pair<GameRoleID, string>>();
            // Only Coco is listed as a main role.
            m_MainRoleNames.Add(new Pair<GameRoleID, string>(GameRoleID.Coco, "Coco"));
        }

        #region Store
        [Inject]
        public CocoStoreControl StoreControl
        {
            get;
            set;
        }

        private void InitStoreData()
        {
        }

        private void InitSceneStoreData()
        {
            m_SceneStoreData = new Dictionary<CocoSceneID, CocoStoreID>();
            m_SceneStoreData.Add(CocoSceneID.Spa, CocoStoreID.Spa);
        }

        //获取指定场景对应的商店id，无则返回None
        public CocoStoreID GetSceneStoreID(CocoSceneID sceneID)
        {
            // The table is built on first use, so callers need no prior init step.
            if (m_SceneStoreData == null)
            {
                InitSceneStoreData();
            }
            if (m_SceneStoreData.ContainsKey(sceneID))
            {
                return m_SceneStoreData[sceneID];
            }
            // Any scene without an entry, including every scene other than Spa, maps to None.
            return CocoStoreID.None;
        }

        public bool IsPurchased(CocoStoreID storeID)
        {
            return StoreControl.IsPurchased(storeID);
        }

        /// <summary>
        /// 场景是否被锁
        /// 是否是免费场景，是则直接返回.否则判断购买状态
        /// </summary>
        /// <param name="pSceneID"></param>
        /// <returns></returns>
        public bool IsSceneLock(CocoSceneID pSceneID)
        {
            bool retValue = false;

            // Only Spa can be locked: it stays locked until the Spa store item is purchased. Every
            // other scene returns false.
            if (pSceneID == CocoSceneID.Spa)
            {
                retValue = !StoreControl.IsPurchased(CocoStoreID.Spa);
            }
            return retValue;
        }

        public override bool IAPButtonShowMainStore(CocoStoreID storeId)
        {
            // The five listed store IDs return false and any other ID returns true.
            switch (storeId)
            {
                case CocoStoreID.NoAds:
                case CocoStoreID.Spa:
                case CocoStoreID.DanceMoves:
                case CocoStoreID.AllFashion:
                case CocoStoreID.Cake:
                    return (false);

                default:
                    return (true);
            }
        }
        #endregion

        #region Reset

        public override void ClearRvRelease()
        {
            // Base clearing runs first, then the dress model's temporary unlock flags and the
            // saved button states are cleared.
            base.ClearRvRelease();
            //清空解锁的服装
            CocoRoot.GetInstance<CocoDressStateModel>(null).ClearTempUnlockFlags();
            //清除按钮的状态
            ButtonStateData.Instance.Clear();
        }
        #endregion

        #region Flurry

        /// <summary>
        /// 统计的场景名(地图、房间...)
        /// </summary>
        /// <param name="sceneID"></param>
        /// <returns></returns>
        public static string GetFlurrySceneName(CocoSceneID sceneID)
        {
            // Every scene ID gives the same name, "Map".
            string retValue = "Map";
            return retValue;
        }

        public bool IsFlurrySceneLocked(CocoSceneID sceneID)
        {
            return IsSceneLock(sceneID);
        }

        /// <summary>
        /// 获取from的值
        /// </summary>
        /// <returns></returns>
        public string GetFromOtherValue()
        {
            string value = string.Empty;
            
            // The previous and current scene IDs come from the base class, and the lock flag
            // reflects the current scene only.
            value = GetSceneNameLock(BackToSceneID, CurSceneID, IsFlurrySceneLocked(CurSceneID));
            return value;
        }
        /// <summary>
        /// 场景解锁状态
        /// </summary>
        /// <param name="backSceneID"></param>
        /// <param name="curSceneID"></param>
        /// <returns></returns>
        public static string GetSceneNameLock(CocoSceneID backSceneID, CocoSceneID curSceneID, bool isLock)
        {
            var retValue = GetFlurrySceneName(curSceneID) + (isLock ? "_locked" : "_unlocked");

            //对比：前一个场景是第二个场景
            if (backSceneID != CocoSceneID.None && backSceneID != curSceneID)
            {
                retValue = GetFlurrySceneName(backSceneID) + "_" + retValue;
            }
            return retValue;
        }

        /// <summary>
        /// 场景解锁状态
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="isLock"></param>
        /// <returns></returns>
        public static string GetSceneStateName(CocoSceneID ID, bool isLock)
        {
            return GetFlurrySceneName(ID) + (isLock ? "_locked" : "_unlocked");
        }

        /// <summary>
        /// 钻石余额获取
        /// </summary>
        /// <param name="coins">钻石数量</param>
        /// <returns></returns>
        public static string GetCoinsBallance(int coins)
        {
            // Balances are bucketed in steps of 50, up to a cap of 25000.
            int count = 50;//最小单位
            int total = count * 500;//总数

            if (coins <= count)
            {
                return string.Format("0_{0}", count);
            }
            else if (coins > total)
            {
                return string.Format("{0}+", total);
            }
            // Subtracting one moves exact multiples into the bucket they end, e.g. 100 becomes 99,
            // and 99/50*50 = 50 gives "51_100"; 120 gives "101_150".
            coins -= 1;
            int eachMin = ((int)(coins / count)) * count;
            return string.Format("{0}_{1}", eachMin + 1, eachMin + count);
        }

        public string GetCurCoinBallance()
        {
            string value = "0";

            return value;
        }

        #endregion
    }
}
