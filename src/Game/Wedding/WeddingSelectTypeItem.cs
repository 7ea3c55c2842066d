/*
 * Button for choosing a wedding step type. Start builds its lock state from the serialized level
 * and lock type, the DanceMoves store product and the injected dress state model; clicks while
 * locked run the state's Work instead of OnClickAction.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;

namespace Game.Wedding
{
	public class WeddingSelectTypeItem : TallenorUINormalButton
	{
		[SerializeField]
		WeddingStepType m_type;
		[SerializeField]
		DancerButtonState m_ButtonState;
		[SerializeField] int _lockLeve;
		[SerializeField] TallenorLockType _lockType;		
		
		public Action<WeddingSelectTypeItem> OnClickAction;
		[Inject] public TallenorDressStateModel buttonStateModel { get; set; }

		public WeddingStepType type
		{
			get { return m_type; }
		}

		public DancerButtonState ButtonState
		{
			get { return m_ButtonState; }
		}

		protected override void Start()
		{
			base.Start();
			Init();
		}

		public void Init()
		{
			// Without an assigned button state nothing is built, and clicks always reach
			// OnClickAction.
			if (!m_ButtonState) return;
			TallenorLockableItemData stateData = new TallenorLockableItemData();
			stateData.level = _lockLeve;
			stateData.storeProductId = TallenorStoreID.DanceMoves;
			stateData.lockType = _lockType;
			m_ButtonState.InitState(stateData, buttonStateModel);
		}

		protected override void OnClick ()
		{
			base.OnClick ();
			
			if(m_ButtonState!=null && m_ButtonState.IsPurchased==false)
			{
				m_ButtonState.Work();
				return;
			}
			
			OnClickAction?.Invoke(this);
		}
	}

}
