/*
 * Registers the map scene's signals and a fresh MapSceneData for the scene's lifetime, then
 * removes each of them again in the clean overrides.
 */
using ZenmeNia;
using UnityEngine;
using strange.extensions.injector.api;
using Game;
using Game.Task;
using strange.extensions.mediation.api;

/// <summary>
/// 大地图 Module
/// </summary>
public class MapSceneModule : CocoSceneModuleBase
{
    /// <summary>
    /// Each Bind here needs a matching Unbind in CleanSignals, and the base class runs first in
    /// both.
    /// </summary>
    protected override void InitSignals()
    {
        base.InitSignals();

        Bind<ScreenTaskCloseSignal>();
        Bind<ScreenTaskOpenSignal>();
        Bind<MeetingSignal>();
    }

    protected override void CleanSignals()
    {
        base.CleanSignals();

        Unbind<ScreenTaskCloseSignal>();
        Unbind<ScreenTaskOpenSignal>();
        Unbind<MeetingSignal>();
    }

    protected override void InitDatas()
    {
        base.InitDatas();

        // A new instance is bound on each data init, and CleanDatas unbinds it.
        MapSceneData mapSceneData = new MapSceneData();
        BindValue<MapSceneData>(mapSceneData);
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();

        Unbind<MapSceneData>();
    }
}
