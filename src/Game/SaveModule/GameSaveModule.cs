/*
 * Holds a persisted GameSaveData state and exposes its card, level, special, achievement and
 * schedule sections as pass-through properties. Init runs after injection because of
 * PostConstruct, and it saves at once only when _data.Init() returns true. Changing the returned
 * objects or the IsSoloStepPlayedEffect setter does not call Save, so callers use SaveState to
 * write changes.
 */
using TabTale;
using Game.Wedding;
using UnityEngine;

namespace Game.SaveModule
{
    #region Main Module

    public class GameSaveModule : StateModel<GameSaveData>
    {
        public WeddingResultData WeddingResultData = null;
        public WeddingGameRandom weddingGameRandom = new WeddingGameRandom();
        public void SaveState()
        {
            Save();
        }

        [PostConstruct]
        public override void Init()
        {
            base.Init();
            // When this returns false, Init does not write anything.
            if (_data.Init())
            {
                Save();
            }
        }

        public CardSaveData CardData
        {
            get { return _data.cardSaveData; }
        }

        public GameRoleLevelData LevelData
        {
            get { return _data.RoleLevelData; }
        }

        public SpecialInfo SpecialInfo
        {
            get { return _data.SpecialInfo; }
        }
        
        public RoleAchievementData AchievementData
        {
            get { return _data.AchievementData; }
        }

        public ScheduleData ScheduleData
        {
            get { return _data.ScheduleData; }
        }

        /// <summary>
        /// Replaces any existing schedule with a new, empty, initialised one and saves at once.
        /// </summary>
        public void CreateSchedule()
        {
            _data.ScheduleData = new ScheduleData();
            _data.ScheduleData.Init();
            Save();
        }

        public bool IsSoloStepPlayedEffect
        {
            get { return _data.IsSoloStepPlayedEffect; }
            set { _data.IsSoloStepPlayedEffect = value; }
        }

    }

    #endregion
}
