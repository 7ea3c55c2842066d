using System.Collections.Generic;
using System.IO;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// The game's scene music: one music id per scene, with the "bgm/" folder in front, which
    /// GameGenericSceneBase strips to compare with the playing clip's name.
    /// </summary>
    public class GameAudioData : ICocoAudioData
    {
        private readonly Dictionary<CocoSceneID, string> _sceneBgMusic = new Dictionary<CocoSceneID, string>
        {
            { CocoSceneID.CoverPage, GameAudioId.dream_wedding_planner_map_dressup_music },
            { CocoSceneID.Intro, GameAudioId.dream_wedding_planner_map_dressup_music },
            { CocoSceneID.Map, GameAudioId.dream_wedding_planner_map_dressup_music },
            { CocoSceneID.DressUp, GameAudioId.dream_wedding_planner_map_dressup_music },
            { CocoSceneID.DressUpSecondary, GameAudioId.dream_wedding_planner_map_dressup_music },
            { CocoSceneID.MakeUp, GameAudioId.dream_wedding_planner_map_dressup_music },
            { CocoSceneID.Spa, GameAudioId.dream_wedding_planner_map_dressup_music },
            { CocoSceneID.WeddingDance, GameAudioId.music_walkingdowntheaisle_1 },
        };

        /// <summary>The scene's music id (a Resources path under "bgm/"); the map's music for a scene with none.</summary>
        public string GetSceneBgMusicID(CocoSceneID sceneID)
        {
            string id;
            return _sceneBgMusic.TryGetValue(sceneID, out id) ? id : GameAudioId.dream_wedding_planner_map_dressup_music;
        }

        /// <summary>The scene music's clip name: its id without the folder.</summary>
        public string GetBgMusicName(CocoSceneID sceneID)
        {
            return Path.GetFileName(GetSceneBgMusicID(sceneID));
        }
    }
}
