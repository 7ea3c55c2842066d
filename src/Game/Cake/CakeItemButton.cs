/*
 * Cake item button: SetInfo stores the item index and loads the matching icon for the category,
 * and a click passes the button to OnClickAction so listeners can read Index.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Cake
{
	public class CakeItemButton : TallenorUINormalButton
	{
		[SerializeField] Image m_Icon;
		[SerializeField] int m_Index;
		
		public int Index
		{
			get { return m_Index; }
		}
		
		public Action<CakeItemButton> OnClickAction;
		
		public void SetInfo(CakeCategory cakeCategory,int index)
		{
			m_Index = index;
			TallenorSprite.SetSprite(m_Icon,cakeCategory.GetItemImagePath(m_Index),false);
		}

		protected override void OnClick ()
		{
			base.OnClick ();
			
			OnClickAction?.Invoke(this);
		}
	}
}
