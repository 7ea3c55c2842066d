/*
 * Special-offer popup that shows a localized all-items label and a countdown to the offer's end,
 * refreshed every second by a coroutine. The end time is the saved start time plus the saved
 * number of countdown days. Closing dispatches a Close store click signal before the base close
 * runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZenmeNia;
using Game;
using TabTale;
using Game.SaveModule;
using System;
using ZenmeNia.Localization;

public class SpecialOfferControl : CocoGenericPopupBase
{

	[Inject]
	public StoreClickSignal storeClickSignal { get; set; }
	[Inject]
	public GameGlobalData gameGlobalData { get; set; }
	[Inject]
	public GameSaveModule GameSaveModule { get; set; }
	[SerializeField]
	private Text _countDownTime;
	[SerializeField]
	private Text _allItemText;

	private DateTime _endTime;

	protected override void Start ()
	{
		base.Start ();
		StartCountDown ();
		SetText ();
	}
	void SetText()
	{
		CocoLanguage language = CocoLanguageSetting.Language;
		if (language == CocoLanguage.ChineseSimplified || language == CocoLanguage.ChineseTraditional) {
			// For Simplified and Traditional Chinese, the label is padded with five spaces on each
			// side.
			_allItemText.text = "     "+ZenmeNia.GameLocalization.Get("txt_store_special_all")+"     ";
		} else {
			_allItemText.text = ZenmeNia.GameLocalization.Get("txt_store_special_all");
		}
	}

	public override void CloseBtnClick ()
	{
		storeClickSignal.Dispatch ("Close");
		base.CloseBtnClick ();
	}

	protected override void OnButtonClickWithButtonId (Game.CocoUIButtonID buttonID)
	{
		switch (buttonID) {
		case CocoUIButtonID.Popup_Close:
			CloseBtnClick ();
			break;
		default:
			break;
		}
	}


	void UpdateTime()
	{
		// With no saved time, _endTime keeps its default, the minimum DateTime, so the countdown
		// shows 00:00:00.
		if (GameSaveModule.SpecialInfo.SaveTime.IsNullOrEmpty ())
			return;
		DateTime time = CCTool.StringConverToDateTime (GameSaveModule.SpecialInfo.SaveTime);
		_endTime = time.AddDays (GameSaveModule.SpecialInfo.CountDownDay);
	}

	TimeSpan GetTimeSpan()
	{
		gameObject.SetActive (true);
		DateTime now = (DateTime.Now);
		if (now > _endTime)
			return TimeSpan.Zero;

		TimeSpan timeSpan = _endTime - now;
		return timeSpan;
	}

	public void StartCountDown()
	{
		gameObject.SetActive (true);
		UpdateTime ();
		StartCoroutine (CountDonwAnim ());
	}

	void SetCountDown(TimeSpan span)
	{
		// Hours come from TotalHours, so whole days fold into the hour field: 1 day, 2 hours, 3
		// minutes and 4 seconds left shows as 26:03:04.
		_countDownTime.text = string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
	}

	IEnumerator CountDonwAnim()
	{
		// Never ends by itself; it recomputes and redraws the remaining time once per second for
		// as long as the coroutine runs.
		while (true) {
			TimeSpan countdown = GetTimeSpan ();
			SetCountDown (countdown);
			yield return new WaitForSeconds (1);
		}
	}
}

namespace ZenmeNia
{
	public class StoreClickSignal : strange.extensions.signal.impl.Signal<string>
	{

	}
}
