/*
 * Sets up the task system as a module: it gets or adds GameTaskManager and ScheduleManager
 * components on its own GameObject and binds them as values, binds the task-related signal types
 * and binds TaskRecordModel as data. Each Init step has a Clean counterpart that unbinds what it
 * bound; the signal and data cleanups unbind before calling the base, while their Init steps call
 * the base first. InitTask relies on InitObjects having run, because it calls Init on the two
 * components that InitObjects stored in fields.
 */
using System;
using UnityEngine;
using ZenmeNia;
using TabTale;

namespace Game.Task
{
    public class TaskModule : TallenorModuleBase
    {
        private GameTaskManager _taskManager;
        private ScheduleManager _scheduleManager;

        public TaskModule()
        {
        }

        #region Object
        override protected void InitObjects()
        {
            base.InitObjects();
            _taskManager = TallenorLoad.GetOrAddComponent<GameTaskManager>(this.gameObject);
            _scheduleManager = TallenorLoad.GetOrAddComponent<ScheduleManager>(this.gameObject);
            this.BindValue<GameTaskManager>(_taskManager);
            this.BindValue<ScheduleManager>(_scheduleManager);
        }

        /// <summary>
        /// Only GameTaskManager is unbound here; ScheduleManager stays bound.
        /// </summary>
        override protected void CleanObjects()
        {
            base.CleanObjects();
            this.Unbind<GameTaskManager>();
        }
        #endregion

        #region Signals
        override protected void InitSignals()
        {
            base.InitSignals();
            this.Bind<UseItemSignal>();
            this.Bind<TaskCompleteSignal>();
            this.Bind<UpdateTaskSystemSignal>();
            this.Bind<TargetItemUsedSignal>();
            this.Bind<CancelTargetItemSignal>();
            this.Bind<AddScoreSignal>();
            this.Bind<LevelUpSignal>();
            this.Bind<LevelUpUIUpdateSignal>();
            this.Bind<UpdateSpecialOff>();
            this.Bind<MissionCompleteSignal>();
            this.Bind<ScheduleUpdateSignal>();
            this.Bind<RankUpdateSignal>();
        }

        /// <summary>
        /// Unbinds the same twelve signal types that InitSignals binds, then calls the base last.
        /// </summary>
        override protected void CleanSignals()
        {
            this.Unbind<UseItemSignal>();
            this.Unbind<TaskCompleteSignal>();
            this.Unbind<UpdateTaskSystemSignal>();
            this.Unbind<TargetItemUsedSignal>();
            this.Unbind<CancelTargetItemSignal>();
            this.Unbind<LevelUpSignal>();
            this.Unbind<LevelUpUIUpdateSignal>();
            this.Unbind<AddScoreSignal>();
            this.Unbind<UpdateSpecialOff>();
            this.Unbind<MissionCompleteSignal>();
            this.Unbind<ScheduleUpdateSignal>();
            this.Unbind<RankUpdateSignal>();
            base.CleanSignals();
        }
        #endregion

        #region Data
        override protected void InitDatas()
        {
            base.InitDatas();
            this.Bind<TaskRecordModel>();
        }

        override protected void CleanDatas()
        {
            this.Unbind<TaskRecordModel>();
            base.CleanDatas();
        }
        #endregion

        /// <summary>
        /// The task manager is initialised before the schedule manager.
        /// </summary>
        public void InitTask()
        {
            _taskManager.Init();
            _scheduleManager.Init();
        }
    }
}
