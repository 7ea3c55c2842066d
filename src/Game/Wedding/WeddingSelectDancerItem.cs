/*
 * Scroll-list entry for one dancer of a step type: Init fills its title, icon and hidden selection
 * marker, SetLockInfo hands lock data to the button state, and SetSelect and SetUnselect toggle
 * the marker. A click on an item whose button state is not purchased runs that state's Work
 * instead of notifying OnClickAction.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Wedding
{
	public class WeddingSelectDancerItem : TallenorScrollDragButton
	{
		[SerializeField]
		int m_DancerIndex;
		[SerializeField]
		GameObject m_SelectSign;
		[SerializeField]
		Text m_TextTittle;
		[SerializeField]
		Image m_Icon;
		[SerializeField]
		DancerButtonState m_ButtonState;
		
		public Action<WeddingSelectDancerItem> OnClickAction;
		
		WeddingStepType m_StepType;

		[Inject]
		public FTUEGuideSignal FtueGuideSignal{get;set;}

		public DancerButtonState ButtonState
		{
			get { return m_ButtonState; }
		}
		public int DancerIndex
		{
			get { return m_DancerIndex; }
		}

		public static WeddingSelectDancerItem Create(Transform parent) 
		{
			return TallenorLoad.Instantiate<WeddingSelectDancerItem>("wedding_selectdancer_item",parent,TallenorLoad.TransStayOption.Local);
		}

		public void Init(WeddingStepType stepType,int index)
		{
			m_StepType = stepType;
			m_DancerIndex = index;
			m_TextTittle.text = stepType.GetDancerName(index);
			TallenorSprite.SetSprite(m_Icon,stepType.GetDancerIconPath(index),false);
			// Selection starts cleared and only SetSelect shows the marker again; keeping a single
			// item selected is up to the caller.
			m_SelectSign.gameObject.SetActive(false);
		}

		public void SetLockInfo(TallenorLockableItemData stateData,TallenorDressStateModel stateModel)
		{
			m_ButtonState.InitState(stateData,stateModel);
		}

		public void SetSelect()
		{
			m_SelectSign.SetActive(true);
		}

		public void SetUnselect()
		{
			m_SelectSign.SetActive(false);
		}

		protected override void OnClick ()
		{
			base.OnClick ();
			
			// With no button state assigned, the click always goes to OnClickAction.
			if(m_ButtonState!=null && m_ButtonState.IsPurchased==false)
			{
				m_ButtonState.Work();
				return;
			}
			
			OnClickAction?.Invoke(this);
		}
	}
}
