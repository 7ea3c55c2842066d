// Stands in for StrangeIoC's signal core (strange.extensions.signal.api / .impl): IBaseSignal, ISignal,
// BaseSignal and Signal<T>, beside the Signal and Signal<T,U> that src/strange holds.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.api;

namespace strange.extensions.signal.api
{
    /// <summary>The untyped side of every signal: dispatch with boxed arguments to base listeners.</summary>
    public interface IBaseSignal
    {
    }

    public interface ISignal
    {
    }
}

namespace strange.extensions.signal.impl
{
    public class BaseSignal : IBaseSignal
    {
        public event Action<IBaseSignal, object[]> BaseListener;
        public event Action<IBaseSignal, object[]> OnceBaseListener;

        /// <summary>Base listeners get this signal and the arguments; once listeners are then cleared.</summary>
        public void Dispatch(object[] args)
        {
            if (BaseListener != null) BaseListener(this, args);
            if (OnceBaseListener != null) OnceBaseListener(this, args);
            OnceBaseListener = null;
        }

        public virtual List<Type> GetTypes() { return new List<Type>(); }

        public virtual void RemoveAllListeners()
        {
            BaseListener = null;
            OnceBaseListener = null;
        }
    }

    /// A signal with one argument
    public class Signal<T> : BaseSignal, ISignal
    {
        public event Action<T> Listener;
        public event Action<T> OnceListener;

        public void AddListener(Action<T> callback) { Listener = AddUnique(Listener, callback); }

        public void RemoveListener(Action<T> callback)
        {
            if (Listener != null) Listener -= callback;
        }

        public override List<Type> GetTypes() { return new List<Type> { typeof(T) }; }

        /// <summary>Persistent listeners, then once listeners (then cleared), then base listeners.</summary>
        public void Dispatch(T type1)
        {
            if (Listener != null) Listener(type1);
            if (OnceListener != null) OnceListener(type1);
            OnceListener = null;
            base.Dispatch(new object[] { type1 });
        }

        private Action<T> AddUnique(Action<T> listeners, Action<T> callback)
        {
            if (listeners == null || !listeners.GetInvocationList().Contains(callback)) listeners += callback;
            return listeners;
        }

        public override void RemoveAllListeners()
        {
            Listener = null;
            OnceListener = null;
            base.RemoveAllListeners();
        }
    }
}
