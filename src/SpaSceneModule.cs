using strange.extensions.context.impl;
using ZenmeNia;
using UnityEngine;

public class SpaSceneModule : TallenorSceneModuleBase {
    protected override void InitSignals()
    {
        base.InitSignals();
        Bind<SelectRoleSignal>();
        Bind<NormalStateSignal>();
        Bind<SpaGuideHideSignal>();
    }

    protected override void CleanSignals()
    {
        Unbind<SelectRoleSignal>();
        Unbind<NormalStateSignal>();
        Unbind<SpaGuideHideSignal>();
        base.CleanSignals();
    }

    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<SpaNextSignal>();
        Bind<SpaCategorySignal>();
        SpaData.Instance.Init();
    }

    protected override void CleanDatas()
    {
        Unbind<SpaNextSignal>();
        Unbind<SpaCategorySignal>();
        SpaData.Instance.Clean();
        base.CleanDatas();
    }
}
