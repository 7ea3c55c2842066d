using UnityEngine;
using ZenmeNia;

namespace TabTale
{
    /// <summary>
    /// Base of the game's views: injected from the main controller's bindings on Awake, then
    /// registered, which adds the listeners; on destroy the listeners go and the view unregisters.
    /// </summary>
    public class GameView : MonoBehaviour
    {
        private bool _registered;

        protected virtual void Awake()
        {
            CocoRoot.Inject(this);
            _registered = true;
            OnRegister();
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDestroy()
        {
            if (!_registered) return;
            _registered = false;
            OnUnRegister();
        }

        protected virtual void OnRegister()
        {
            AddListeners();
        }

        protected virtual void OnUnRegister()
        {
            RemoveListeners();
        }

        protected virtual void AddListeners()
        {
        }

        protected virtual void RemoveListeners()
        {
        }
    }
}
