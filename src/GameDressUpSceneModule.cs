/*
 * Registers the dress-up scene's signals and data with Bind and removes each with Unbind in the
 * matching clean step. Bindings are added after the base init and removed before the base clean,
 * so base bindings exist for the whole time these do.
 */
using Game.Common;
using Game.Dressup;
using Game.FTUE;
using Game.Makeup;

public class GameDressUpSceneModule : ZenmeNia.TallenorSceneModuleBase
{
    protected override void InitSignals()
    {
        base.InitSignals();

        Bind<GameDressupCategoryBtnClickSignal>();
        Bind<GameDressupItemBtnClickSignal>();
        Bind<GameDressupWalkEndSignal>();
        Bind<GameDressupOnRoleClickSignal>();
        Bind<GameMakeupItemClickSignal>();
        Bind<GameDressupZoomCameraSignal>();
    }

    protected override void CleanSignals()
    {
        Unbind<GameDressupCategoryBtnClickSignal>();
        Unbind<GameDressupItemBtnClickSignal>();
        Unbind<GameDressupWalkEndSignal>();
        Unbind<GameDressupOnRoleClickSignal>();
        Unbind<GameMakeupItemClickSignal>();
        Unbind<GameDressupZoomCameraSignal>();
        base.CleanSignals();
    }

    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<GameDressupData>();
        Bind<DressupTools>();
        // GameDressupSceneManager takes this model by injection.
        Bind<GroupItemStateModel>();
    }

    protected override void CleanDatas()
    {
        Unbind<GameDressupData>();
        Unbind<DressupTools>();
        Unbind<GroupItemStateModel>();
        base.CleanDatas();
    }
}
