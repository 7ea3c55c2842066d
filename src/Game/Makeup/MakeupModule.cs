/*
 * Registers the makeup scene's bindings: four signals, one of them from the dressup namespace, and
 * the shared GroupItemStateModel. Each is removed again by the matching Clean method.
 */
using ZenmeNia;

namespace Game.Makeup
{
    public class MakeupModule : TallenorSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<GameMakeupCategoryClickSignal>();
            Bind<GameMakeupItemClickSignal>();
            Bind<GameMakeupCameraMoveEndSignal>();
            Bind<GameDressupItemBtnClickSignal>();
        }

        protected override void CleanSignals()
        {
            base.CleanSignals();
            Unbind<GameMakeupCategoryClickSignal>();
            Unbind<GameMakeupItemClickSignal>();
            Unbind<GameMakeupCameraMoveEndSignal>();
            Unbind<GameDressupItemBtnClickSignal>();
        }

        protected override void InitObjects()
        {
            base.InitObjects();
            Bind<Game.Common.GroupItemStateModel>();
        }

        protected override void CleanObjects()
        {
            // Objects are unbound before the base cleanup, the reverse of InitObjects, which binds
            // after the base.
            Unbind<Game.Common.GroupItemStateModel>();
            base.CleanObjects();
        }
    }
}
