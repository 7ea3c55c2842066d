/*
 * A parameterless signal with two delegate chains, one for persistent listeners and one for
 * one-shot listeners, where each callback is added at most once. Dispatch calls the persistent
 * listeners first, then the one-shot ones. It then clears the one-shot chain and calls the base
 * Dispatch with null so base-class listeners run too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	public class Signal : BaseSignal, ISignal
	{
		public event Action Listener;
		
		public event Action OnceListener;
		
		/// <summary>
		/// Exposes the persistent chain as a plain Delegate; the setter casts to Action, so any
		/// other delegate type throws InvalidCastException.
		/// </summary>
		public System.Delegate listener {
			get {
				return Listener;
			}
			set {
				Listener = (Action)value;
			}
		}
		
		public void AddListener(Action callback)
		{
			Listener = AddUnique(Listener, callback);
		}
		
		public void AddOnce(Action callback)
		{
			OnceListener = AddUnique(OnceListener, callback);
		}

		public void RemoveListener(Action callback)
		{
			if (Listener != null)
				Listener -= callback;
		}

		public override List<Type> GetTypes()
		{
			// Returns an empty list because this signal carries no parameters.
			return new List<Type>();
		}
		
		public void Dispatch()
		{
			if (Listener != null)
				Listener();
			if (OnceListener != null)
				OnceListener();
			// Clearing after the call makes AddOnce callbacks run on the next dispatch only.
			OnceListener = null;
			Dispatch(null);
		}
		
		/// <summary>
		/// GetInvocationList().Contains compares delegates by target and method, so adding the same
		/// method of the same object twice changes nothing.
		/// </summary>
		Action AddUnique(Action listeners, Action callback)
		{
			//If it's not already in the list...
			if (listeners == null || !listeners.GetInvocationList().Contains(callback))
				listeners += callback;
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
