/*
 * Maps each task type to its display data: icon resource paths, a localized title, whether it
 * counts as a bonus task, which scene it opens and which store item it relates to. Every mapping
 * has a default branch, so an unlisted type yields an empty string, false or a None ID rather than
 * an error. TaskElement reads the icon, title and scene when it is set up. Task buttons listen to
 * the parameterless UpdateTaskSystemSignal declared here to refresh their completion state.
 */
using TabTale;
using ZenmeNia;
using strange.extensions.signal.impl;
using Game.Task;

namespace Game.Task
{
    public static class TaskTypeExtensions
    {
        #region TaskElement Config
        /// <summary>
        /// Builds a resource path under "TaskIcon/"; for example BestMan gives "TaskIcon/best_man".
        /// </summary>
        public static string IconPath(this TaskType taskType)
        {
            string result = string.Empty;
            switch (taskType)
            {
                case TaskType.BeautyArtist: result = "beauty_artist"; break;
                case TaskType.BeautyArtist_boy: result = "beauty_artist_boy"; break;
                case TaskType.BestMan: result = "best_man"; break;
                case TaskType.BridalSaloon: result = "bridal_saloon"; break;
                case TaskType.Bridesmaids: result = "bridesmaids"; break;
                case TaskType.Cake: result = "cake"; break;
                case TaskType.DJs: result = "djs"; break;
                case TaskType.GroomSaloon: result = "groom_saloon"; break;
                case TaskType.Spa: result = "spa"; break;
                case TaskType.Spa_boy: result = "spa_boy"; break;
                case TaskType.ThanksCard: result = "thanks_card"; break;
                case TaskType.Venue: result = "venue"; break;
                default: break;
            }
            // A type with no case leaves result empty, and returning empty here keeps callers from
            // getting a bare "TaskIcon/" path.
            if (result.IsNullOrEmpty()) return string.Empty;
            return string.Format("TaskIcon/{0}", result);
        }

        /// <summary>
        /// Same mapping pattern as IconPath but under "tipsIcon/", e.g. Cake gives
        /// "tipsIcon/ico_cake"; unknown types return an empty string.
        /// </summary>
        public static string AnyRequestIcon(this TaskType taskType)
        {
            string result = string.Empty;
            switch (taskType)
            {
                case TaskType.BeautyArtist: result = "ico_girl_mu"; break;
                case TaskType.BeautyArtist_boy: result = "ico_boy_mu"; break;
                case TaskType.BestMan: result = "ico_best_man"; break;
                case TaskType.BridalSaloon: result = "ico_girl_du"; break;
                case TaskType.Bridesmaids: result = "ico_bridesmaids"; break;
                case TaskType.Cake: result = "ico_cake"; break;
                case TaskType.DJs: result = "ico_dis"; break;
                case TaskType.GroomSaloon: result = "ico_boy_du"; break;
                case TaskType.Spa: result = "ico_spa"; break;
                case TaskType.Spa_boy: result = "ico_boy_spa"; break;
                case TaskType.ThanksCard: result = "ico_thanks_card"; break;
                case TaskType.Venue: result = "ico_venue"; break;
                default: break;
            }
            if (result.IsNullOrEmpty()) return string.Empty;
            return string.Format("tipsIcon/{0}", result);
        }

        /// <summary>
        /// Returns the localized title with no path prefix; unlisted types return string.Empty
        /// without any localization lookup.
        /// </summary>
        public static string TitleName(this TaskType taskType)
        {
            string result = string.Empty;
            switch (taskType)
            {
                case TaskType.BeautyArtist: result = GameLocalization.Get("txt_task_beauty"); break;
                case TaskType.BeautyArtist_boy: result = GameLocalization.Get("txt_task_barbershop"); break;
                case TaskType.BestMan: result = GameLocalization.Get("txt_task_groomsmen"); break;
                case TaskType.BridalSaloon: result = GameLocalization.Get("txt_task_bridal"); break;
                case TaskType.Bridesmaids: result = GameLocalization.Get("txt_task_bridesmaids"); break;
                case TaskType.Cake: result = GameLocalization.Get("txt_task_cake"); break;
                case TaskType.DJs: result = GameLocalization.Get("txt_task_dj"); break;
                case TaskType.GroomSaloon: result = GameLocalization.Get("txt_task_groom"); break;
                // Both spa variants share one title key, while their icons differ.
                case TaskType.Spa: case TaskType.Spa_boy: result = GameLocalization.Get("txt_task_spa"); break;
                case TaskType.ThanksCard: result = GameLocalization.Get("txt_task_thank"); break;
                case TaskType.Venue: result = GameLocalization.Get("txt_task_venue"); break;
                default:break;
            }
            return result;
        }

        /// <summary>
        /// Exactly Cake, Spa and Spa_boy count as bonus tasks, which is the same set that
        /// taskRelatedStoreId maps to a store item.
        /// </summary>
        public static bool IsBounsTask(this TaskType taskType)
        {
            switch (taskType)
            {
                case TaskType.Cake:
                case TaskType.Spa:
                case TaskType.Spa_boy:
                    return true;
                default:return false;
            }
        }

        /// <summary>
        /// 特殊 不用做逻辑处理的 不设定场景
        /// </summary>
        /// 
        public static CocoSceneID TargetScene(this TaskType taskType)
        {
            // Picks the gameplay scene a task opens. The four types returning None are the ones
            // TaskElement.OnClick handles by dispatching ScreenTaskOpenSignal instead of entering
            // a scene.
            switch (taskType)
            {
                case TaskType.BeautyArtist:
                case TaskType.BeautyArtist_boy:
                    return CocoSceneID.MakeUp;
                case TaskType.BridalSaloon:
                case TaskType.GroomSaloon:
                    return CocoSceneID.DressUp;
                case TaskType.Spa:
                case TaskType.Spa_boy:
                    return CocoSceneID.Spa;
                case TaskType.BestMan:
                case TaskType.Bridesmaids:
                    return CocoSceneID.DressUpSecondary;
                case TaskType.Cake:
                case TaskType.Venue:
                case TaskType.DJs:
                case TaskType.ThanksCard:
                    return CocoSceneID.None;
                default: 
                    return CocoSceneID.None;
            }
        }

        /// <summary>
        /// Cake maps to the Cake store item and both spa variants to the Spa item; every other type
        /// returns CocoStoreID.None.
        /// </summary>
        public static CocoStoreID taskRelatedStoreId(this TaskType type)
        {
            switch(type)
            {
                case TaskType.Cake:
                    return CocoStoreID.Cake;
                case TaskType.Spa:
                case TaskType.Spa_boy:
                    return CocoStoreID.Spa;
                default:break;
            }

            return CocoStoreID.None;
        }
        #endregion
    }

    /// <summary>
    /// Dispatched without arguments; TaskElement and WeddingTimeButton re-read their task data when
    /// it fires.
    /// </summary>
    public class UpdateTaskSystemSignal : Signal { }
}
