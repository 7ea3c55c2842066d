/*
 * Fills a UI dropdown with the scenes from the main controller's start module config, minus a
 * serialized exclusion list, and enters a scene when the user picks one. Start builds the list
 * once. The first option is "None", so each dropdown index is one past its position in the scene
 * list.
 */
using System;
using System.Collections.Generic;

using ZenmeNia;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game
{
    public class SimpleSceneSwitcher : MonoBehaviour
    {
        [SerializeField]
        private Dropdown _dropdown;
        private List<CocoSceneID> _availableSceneIds;

        /// <summary>
        /// Defaults to skipping the cover page and map; a value set in the Inspector replaces this
        /// array.
        /// </summary>
        [SerializeField]
        private CocoSceneID[] _excludedSceneIds = new CocoSceneID[]
        {
            CocoSceneID.CoverPage,
            CocoSceneID.Map,
        };

        private void Start()
        {
            InitSceneList();
        }

        private void InitSceneList()
        {
            if (_dropdown == null)
            {
                _dropdown = GetComponentInChildren<Dropdown>();
            }

            // With no dropdown on this object or its children, setup stops and no listener is
            // added.
            if (_dropdown == null) { return; }

            HashSet<CocoSceneID> excludedIds = new HashSet<CocoSceneID>(_excludedSceneIds);
            Dictionary<CocoSceneID, CocoSceneModuleData> allScenes = CocoMainController.Instance.StartModule.SceneConfigDataDic;
            _availableSceneIds = new List<CocoSceneID>(allScenes.Count);
            foreach (var sceneData in allScenes)
            {
                if (!excludedIds.Contains(sceneData.Key))
                {
                    _availableSceneIds.Add(sceneData.Key);
                }
            }
            // If every scene is excluded, the dropdown keeps its old options and gets no listener.
            if (_availableSceneIds.Count <= 0) { return; }

            List<string> options = new List<string>(_availableSceneIds.Count);
            options.Add("None");
            foreach (var sceneId in _availableSceneIds)
            {
                options.Add(sceneId.ToString());
            }

            _dropdown.ClearOptions();
            _dropdown.AddOptions(options);

            _dropdown.onValueChanged.AddListener((int index) =>
            {
                // Index 0 is "None" and does nothing; index 2, for example, enters
                // _availableSceneIds[1].
                if (index > 0 && index <= _availableSceneIds.Count)
                {
                    CocoMainController.EnterScene(_availableSceneIds[index - 1]);
                }
            });

        }
    }
}
