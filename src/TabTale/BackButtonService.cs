using System.Collections.Generic;
using UnityEngine;

namespace TabTale
{
    /// <summary>A view that takes the device's back key; true means it handled the press.</summary>
    public interface IBackButtonListener
    {
        bool HandleBackButtonPress();
    }

    /// <summary>
    /// Hands the device's back key to the listeners, the last one added first, until one handles it;
    /// when none does, the default action leaves the app. The host calls HandleBackButton for a press.
    /// </summary>
    public class BackButtonService
    {
        private readonly List<IBackButtonListener> _listeners = new List<IBackButtonListener>();

        public void AddListener(IBackButtonListener listener)
        {
            _listeners.Remove(listener);
            _listeners.Add(listener);
        }

        public void RemoveListener(IBackButtonListener listener)
        {
            _listeners.Remove(listener);
        }

        public void HandleBackButton()
        {
            IBackButtonListener[] listeners = _listeners.ToArray();
            for (int i = listeners.Length - 1; i >= 0; i--)
            {
                if (_listeners.Contains(listeners[i]) && listeners[i].HandleBackButtonPress())
                    return;
            }
            DefaultBackButtonAction();
        }

        /// <summary>What the back key does when nothing on screen takes it: the app is left.</summary>
        public void DefaultBackButtonAction()
        {
            Debug.Log("BackButtonService: default back action, quitting");
            Application.Quit();
        }
    }
}
