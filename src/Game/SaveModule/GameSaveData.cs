/*
 * Save state for the game, with card, role level, special item, achievement and schedule sections.
 * It names itself for the save system and copies itself through a JSON round trip. Init fills the
 * sections only once, guarded by the public inited flag, which travels with the JSON data.
 */
using UnityEngine;

namespace Game.SaveModule
{
    public class GameSaveData : TabTale.IStateData
    {
        public bool inited;

        //卡牌数据区
        public CardSaveData cardSaveData;

        //角色等级数据区
        public GameRoleLevelData RoleLevelData;


        //Special item info
        public SpecialInfo SpecialInfo;

        //Achievement
        public RoleAchievementData AchievementData;

        public ScheduleData ScheduleData;

        public bool IsSoloStepPlayedEffect;//solo step 1 安卓图片缺失 ， 用本地数据强制保存此值

        public GameSaveData()
        {
        }

        public string GetStateName()
        {
            return "GameSaveData";
        }

        public string ToLogString()
        {
            return string.Format("{0}", GetStateName());
        }

        /// <summary>
        /// Serializes to JSON and parses it back, so the copy's sections are new objects rather
        /// than shared references.
        /// </summary>
        public TabTale.IStateData Clone()
        {
            string json = LitJson.JsonMapper.ToJson(this);
            GameSaveData copy = LitJson.JsonMapper.ToObject<GameSaveData>(json);
            return copy;
        }
        #region Lifecycle

        /// <summary>
        /// Returns true only on the first call. Later calls, or calls on data that already has
        /// inited set, leave the sections untouched and return false.
        /// </summary>
        public bool Init()
        {
            if (inited)
                return false;
            inited = true;
            InitData();
            Debug.LogError("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA \n \n \n \n \n \n \n \nGameRoleData Init\n \n \n \n \n \n \n \n");
            return true;
        }

        #region  init

        private void InitData()
        {

            cardSaveData = new CardSaveData();
            cardSaveData.Init();

            RoleLevelData = new GameRoleLevelData();
            RoleLevelData.Init();



            SpecialInfo = new SpecialInfo();
            SpecialInfo.Init();

            AchievementData = new RoleAchievementData();
            AchievementData.Init();

            ScheduleData = new ScheduleData();
            ScheduleData.Init();
        }


        #endregion

        #endregion
    }
}//End of class
