/*
 * Two-argument signal that holds persistent listeners and listeners that fire once. Dispatch calls
 * the persistent listeners, then the once listeners, clears the once list, and passes both
 * arguments as an object array to BaseSignal.Dispatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl {
    /// A signal with two Arguments
    public class Signal<T, U> : BaseSignal, ISignal
    {
        public event Action<T,U> Listener;
        public event Action<T,U> OnceListener;

        public void AddListener(Action<T,U> callback)
        {
            Listener = AddUnique(Listener, callback);
        }

        public void AddOnce(Action<T,U> callback)
        {
            OnceListener = AddUnique(OnceListener, callback);
        }

        /// <summary>
        /// Removes only from the persistent listeners; a callback added with AddOnce stays until
        /// the next Dispatch or RemoveAllListeners.
        /// </summary>
        public void RemoveListener(Action<T,U> callback)
        {
            if(Listener != null) {
                Listener -= callback;
            }
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T), typeof(U)};
        }

        public void Dispatch(T type1,U type2)
        {
            if (Listener != null)
            {
                Listener(type1,type2);
            }
            if (OnceListener != null)
            {
                OnceListener(type1,type2);
            }
            // Cleared after the once listeners run, so a once listener that adds itself again
            // during dispatch is dropped as well.
            OnceListener = null;
            object[] args = {type1, type2};
            base.Dispatch(args);
        }

        /// <summary>
        /// Skips a callback already in the invocation list, so adding the same delegate twice still
        /// calls it only once per dispatch.
        /// </summary>
        private Action<T, U> AddUnique(Action<T, U> listeners, Action<T,U> callback) {
            if (listeners == null || !listeners.GetInvocationList().Contains(callback))
            {
                listeners += callback;
            }
            return listeners;
        }

        public override void RemoveAllListeners()
        {
            Listener = null;
            OnceListener = null;
            base.RemoveAllListeners();
        }

        /// <summary>
        /// Untyped access to the persistent listeners; the setter throws InvalidCastException for a
        /// delegate that is not an Action&lt;T,U&gt;.
        /// </summary>
        public System.Delegate listener
        {
            get { return this.Listener; }
            set { this.Listener = (Action<T,U>)value; }
        }
    }
}
