/*
 * Loading overlay created from the Wedding_Loading prefab; PlayStart blocks touch, plays the child
 * transition in and then out, restores touch and destroys the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using TabTale;

namespace Game.Wedding
{
	public class WeddingLoadingControl : GameView
	{
		TallenorSceneTransitionBase m_Transition;

		protected override void Start()
		{
			base.Start();
			
			// This lookup happens in Start, so a PlayStart that begins before Start has run skips
			// both transitions.
			m_Transition = GetComponentInChildren<TallenorSceneTransitionBase>();
		}

		public static WeddingLoadingControl Create() 
		{
			WeddingLoadingControl prefab = TallenorLoad.InstantiateOrCreate<WeddingLoadingControl>("Wedding_Loading",null,TallenorLoad.TransStayOption.Non);
			return prefab;
		}


		public IEnumerator PlayStart()
		{
			TallenorMainController.Instance.TouchEnable = false;
			
			if(m_Transition != null)
				yield return m_Transition.TransitionInAsync();
			
			if(m_Transition != null)
				yield return m_Transition.TransitionOutAsync();

			TallenorMainController.Instance.TouchEnable =true;

			Destroy(gameObject);
		}
	}
}
