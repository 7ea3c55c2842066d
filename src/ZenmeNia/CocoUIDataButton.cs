/*
 * Adds a typed data slot and a click callback to the normal button; after the base click runs,
 * OnClickAction receives this button cast to the derived type.
 */
using System;
using UnityEngine;

namespace ZenmeNia
{
	public class CocoUIDataButton<Button, Data> : CocoUINormalButton where Button : CocoUIDataButton<Button, Data>
	{
		[SerializeField] protected Data m_Data = default(Data);

		public Data ButtonData
		{
			get { return m_Data; }
			set { m_Data = value; }
		}

		public Action<Button> OnClickAction = null; 

		protected override void OnClick()
		{
			base.OnClick();
			if (OnClickAction != null)
			{
				OnClickAction(this as Button);
			}
		}
	}
}
