/*
 * Wires up the rank popup: it registers the name-change and rank-UI signals, the rank save module
 * and a rank manager component on the module's own game object. The matching clean steps remove
 * them again.
 */
using ZenmeNia;
using Game.Rank;
using UnityEngine;

namespace Game
{
    public class RankPopupModule : TallenorModuleBase
    {
        public RankPopupModule()
            : base()
        {
        }

        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<RoleNameUpdateSignal>();
            Bind<RankUIUpdateSignal>();
        }

        protected override void CleanSignals()
        {
            Unbind<RoleNameUpdateSignal>();
            Unbind<RankUIUpdateSignal>();
            base.CleanSignals();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
            Bind<RankSaveModule>();
        }

        protected override void CleanDatas()
        {
            Unbind<RankSaveModule>();
            base.CleanDatas();
        }

        protected override void InitObjects()
        {
            base.InitObjects();
            // Adds the manager only if the object lacks one, then binds that same instance.
            var rand = TallenorLoad.GetOrAddComponent<RankGLDManager>(this.gameObject);
            BindValue(rand);
        }

        protected override void CleanObjects()
        {
            base.CleanObjects();
            Unbind<RankGLDManager>();
        }
    }
}
