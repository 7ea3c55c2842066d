using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A module binds its data, signals and objects into the root when it starts, in that order,
    /// and unbinds them in the reverse order when it is cleaned.
    /// </summary>
    public class CocoModuleBase : MonoBehaviour
    {
        public bool IsStarted { get; private set; }

        public void StartModule()
        {
            if (IsStarted) return;
            IsStarted = true;
            InitDatas();
            InitSignals();
            InitObjects();
            // The module's own views were made before all of its bindings: fill what they still miss.
            foreach (TabTale.GameView view in GetComponents<TabTale.GameView>())
            {
                CocoRoot.Binder.Inject(view, true);
            }
        }

        public void CleanModule()
        {
            if (!IsStarted) return;
            IsStarted = false;
            CleanObjects();
            CleanSignals();
            CleanDatas();
        }

        protected virtual void InitDatas() { }
        protected virtual void InitSignals() { }
        protected virtual void InitObjects() { }
        protected virtual void CleanDatas() { }
        protected virtual void CleanSignals() { }
        protected virtual void CleanObjects() { }

        protected void Bind<T>()
        {
            CocoRoot.Binder.Bind(typeof(T));
        }

        protected void Bind<T, TImpl>() where TImpl : T
        {
            CocoRoot.Binder.Bind(typeof(T), typeof(TImpl));
        }

        protected void BindValue<T>(T value)
        {
            CocoRoot.Binder.BindValue(typeof(T), value);
        }

        protected void Unbind<T>()
        {
            CocoRoot.Binder.Unbind(typeof(T));
        }
    }

    /// <summary>A scene as the start module registers it: its scene name and its scene module.</summary>
    public class CocoSceneModuleData
    {
        public string SceneName;
        public System.Type ModuleType;

        public CocoSceneModuleData(CocoSceneID sceneID, string sceneName, System.Type moduleType)
        {
            SceneName = sceneName;
            ModuleType = moduleType;
        }
    }
}
