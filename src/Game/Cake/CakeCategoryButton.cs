/*
 * Category tab button that passes itself to OnClickAction on click, so the listener can read
 * Category; SetSelectedEnable swaps the main image between the normal and selected sprites.
 */
using System;
using ZenmeNia;
using UnityEngine;

namespace Game.Cake
{
	public class CakeCategoryButton : TallenorUINormalButton
	{
		[SerializeField]
		CakeCategory m_Category;
		[SerializeField]
		Sprite m_SpriteNormal;
		[SerializeField]
		Sprite m_SpriteSelect;

		public CakeCategory Category
		{
			get { return m_Category; }
		}

		public Action<CakeCategoryButton> OnClickAction;

		protected override void OnClick ()
		{
			base.OnClick ();
			OnClickAction?.Invoke(this);
		}

		public void SetSelectedEnable(bool selectedEnable)
		{
			MainImage.sprite = selectedEnable ? m_SpriteSelect : m_SpriteNormal;
		}
	}
}
