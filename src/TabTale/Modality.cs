using System;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    /// <summary>Whether an open modal dims what lies under it.</summary>
    public enum IModalMaskType
    {
        Masked,
        NonMasked,
    }

    /// <summary>One modal as the modality manager opens and closes it.</summary>
    public interface IModalHandle
    {
        /// <summary>The modal's object once it is open.</summary>
        GameObject Parent { get; }
        bool IsOpen { get; }
        /// <summary>Raised once, after the modal's object is gone.</summary>
        event Action<IModalHandle> CloseCompleteEvent;
        void Open(Transform parent);
        void Close();
    }

    /// <summary>
    /// A modal made from a prefab (given, or loaded from Resources by path); T is the data handed to it.
    /// A path with no prefab gives a bare object of that name, so the caller can go on.
    /// </summary>
    public class AppModalHandle<T> : IModalHandle
    {
        private readonly GameObject _prefab;
        private readonly string _prefabPath;

        public GameObject Parent { get; private set; }
        public bool IsOpen { get; private set; }
        public event Action<IModalHandle> CloseCompleteEvent;

        public AppModalHandle(GameObject prefab)
        {
            _prefab = prefab;
        }

        public AppModalHandle(string prefabPath) : this(prefabPath, IModalMaskType.Masked)
        {
        }

        public AppModalHandle(string prefabPath, IModalMaskType maskType)
        {
            _prefabPath = prefabPath;
        }

        public void Open(Transform parent)
        {
            if (IsOpen) return;
            GameObject prefab = _prefab != null ? _prefab : Resources.Load<GameObject>(_prefabPath);
            if (prefab != null)
            {
                Parent = UnityEngine.Object.Instantiate(prefab, parent, false);
                Parent.name = prefab.name;
            }
            else
            {
                Debug.LogWarning("AppModalHandle: no prefab at " + _prefabPath);
                Parent = new GameObject(System.IO.Path.GetFileName(_prefabPath ?? "Modal"));
                Parent.transform.SetParent(parent, false);
            }
            AppModalView view = Parent.GetComponent<AppModalView>();
            if (view == null) view = Parent.AddComponent<AppModalView>();
            view.Handle = this;
            IsOpen = true;
        }

        public void Close()
        {
            if (!IsOpen) return;
            IsOpen = false;
            if (Parent != null) UnityEngine.Object.Destroy(Parent);
            if (CloseCompleteEvent != null) CloseCompleteEvent(this);
        }
    }

    /// <summary>On every open modal's object: Close closes the modal; losing the object closes it too.</summary>
    public class AppModalView : MonoBehaviour
    {
        public IModalHandle Handle { get; set; }

        public void Close()
        {
            if (Handle != null) Handle.Close();
            else Destroy(gameObject);
        }

        protected virtual void OnDestroy()
        {
            if (Handle != null && Handle.IsOpen) Handle.Close();
        }
    }

    public interface IModalityManager
    {
        /// <summary>
        /// openNow: open on top of the open modals at once, else wait until none is open.
        /// hideBelow: the modal under it is hidden while it is open. Returns the handle.
        /// </summary>
        IModalHandle Add(IModalHandle handle, bool openNow, bool hideBelow);
    }

    /// <summary>Keeps the stack of open modals and the queue of those waiting for the stack to empty.</summary>
    public class ModalityManager : IModalityManager
    {
        private readonly List<IModalHandle> _open = new List<IModalHandle>();
        private readonly HashSet<IModalHandle> _hidesBelow = new HashSet<IModalHandle>();
        private readonly Queue<KeyValuePair<IModalHandle, bool>> _waiting = new Queue<KeyValuePair<IModalHandle, bool>>();

        /// <summary>Where modals are placed; null puts them at the scene's root.</summary>
        public Transform Root { get; set; }

        public IModalHandle Top
        {
            get { return _open.Count > 0 ? _open[_open.Count - 1] : null; }
        }

        public IModalHandle Add(IModalHandle handle, bool openNow, bool hideBelow)
        {
            if (handle == null) return null;
            if (!openNow && (_open.Count > 0 || _waiting.Count > 0))
                _waiting.Enqueue(new KeyValuePair<IModalHandle, bool>(handle, hideBelow));
            else
                Open(handle, hideBelow);
            return handle;
        }

        private void Open(IModalHandle handle, bool hideBelow)
        {
            IModalHandle below = Top;
            if (hideBelow)
            {
                _hidesBelow.Add(handle);
                if (below != null && below.Parent != null) below.Parent.SetActive(false);
            }
            _open.Add(handle);
            handle.CloseCompleteEvent += OnClosed;
            handle.Open(Root);
        }

        private void OnClosed(IModalHandle handle)
        {
            handle.CloseCompleteEvent -= OnClosed;
            bool wasTop = Top == handle;
            _open.Remove(handle);
            if (_hidesBelow.Remove(handle) && wasTop && Top != null && Top.Parent != null)
                Top.Parent.SetActive(true);
            if (_open.Count == 0 && _waiting.Count > 0)
            {
                KeyValuePair<IModalHandle, bool> next = _waiting.Dequeue();
                Open(next.Key, next.Value);
            }
        }
    }
}
