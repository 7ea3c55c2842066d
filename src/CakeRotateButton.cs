/*
 * Pause/play toggle button: each click flips the pause state, swaps the icon, and reports the new
 * state to OnClickAction.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class CakeRotateButton : TallenorUINormalButton
{
	[SerializeField]
	Image m_Icon;
	[SerializeField]
	Sprite m_SpritePlay;
	[SerializeField]
	Sprite m_SpritePause;

	public Action<bool> OnClickAction;
	bool m_InPause;

	public bool InPause { get { return m_InPause;}}

	public void SetPauseState(bool pauseEnable)
	{
		if(m_InPause ==pauseEnable)
			return;
		
		m_InPause = pauseEnable;
		// Paused shows the play sprite, running shows the pause sprite.
		m_Icon.sprite = m_InPause ? m_SpritePlay : m_SpritePause;
	}

	protected override void OnClick ()
	{
		base.OnClick ();
		
		SetPauseState(!m_InPause);
		
		OnClickAction(m_InPause);
	}
	
}
