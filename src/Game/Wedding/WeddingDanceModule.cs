/*
 * Extends the scene module's data setup to bind a WeddingSceneData, and its cleanup to unbind it.
 */
using ZenmeNia;

namespace Game.Wedding
{
    public class WeddingDanceModule : TallenorSceneModuleBase
    {
        protected override void InitDatas()
        {
            base.InitDatas();
            // Each InitDatas call binds a newly created instance.
            BindValue(new WeddingSceneData());
        }

        protected override void CleanDatas()
        {
            base.CleanDatas();
            Unbind<WeddingSceneData>();
        }
    }
}
