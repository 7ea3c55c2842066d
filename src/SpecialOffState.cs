/*
 * Shows the special-offer countdown badge and hides it once the full version or the special offer
 * is purchased. The end time is the saved start time plus the saved number of countdown days. A
 * coroutine then redraws hours and minutes and blinks the tips text every half second until time
 * runs out. Both listened signals restart the countdown.
 */
using TabTale;
using UnityEngine;
using TabTale.SharedServices.AppTransactionService;
using strange.extensions.command.impl;
using System;
using System.Collections;
using Game;
using System.Collections.Generic;
using UnityEngine.UI;
using strange.extensions.injector.api;
using ZenmeNia;
using Game.SaveModule;
using Game.Task;

public class SpecialOffState : GameView
{
    [SerializeField] private Text _hours;
    [SerializeField] private Text _tips;
    [SerializeField] private Text _minutes;
    [Inject] public CocoStoreUpdateStateSignal UpdateStateSingal { get; set; }
    [Inject] public GameGlobalData GameGlobalData { get; set; }
    [Inject] public GameSaveModule GameSaveModule { get; set; }
    [Inject] public UpdateSpecialOff UpdateSpecialOff { get; set; }

    /// <summary>
    /// Stays at DateTime.MinValue until a save time exists, in which case the countdown reads as
    /// zero and the badge hides on its first loop.
    /// </summary>
    private DateTime _endTime;
    private Coroutine _animCoroutine;

    protected override void AddListeners()
    {
        base.AddListeners();
        UpdateStateSingal.AddListener(StartCountDown);
        UpdateSpecialOff.AddListener(StartCountDown);
    }

    protected override void RemoveListeners()
    {
        UpdateStateSingal.RemoveListener(StartCountDown);
        UpdateSpecialOff.RemoveListener(StartCountDown);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        StartCountDown();
    }

    public void StartCountDown()
    {
        // Either purchase hides the badge and starts no coroutine.
        if (GameGlobalData.IsPurchased(CocoStoreID.FullVersion) || GameGlobalData.IsPurchased(CocoStoreID.SpecialOffer))
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        UpdateTime();
        // A new start stops the loop that may still run, so repeated signals never stack several blink loops.
        if (_animCoroutine != null)
            StopCoroutine(_animCoroutine);
        _animCoroutine = StartCoroutine(CountDonwAnim());
    }

    private void UpdateTime()
    {
        // With no saved time, _endTime keeps its previous value.
        if (GameSaveModule.SpecialInfo.SaveTime.IsNullOrEmpty())
            return;
        DateTime saveTime = CCTool.StringConverToDateTime(GameSaveModule.SpecialInfo.SaveTime);
        // For example, a save time of noon with CountDownDay 3 ends at noon three days later.
        _endTime = saveTime.AddDays(GameSaveModule.SpecialInfo.CountDownDay);
    }

    private TimeSpan GetTimeSpan()
    {
        gameObject.SetActive(true);
        DateTime nowTime = DateTime.Now;

        if (nowTime > _endTime)
            return TimeSpan.Zero;

        TimeSpan timeSpan = _endTime - nowTime;
        return timeSpan;
    }

    private void SetCountDown(TimeSpan span)
    {
        // Days fold into the hour count, so 1 day 3 hours shows "27"; the format pads to at least
        // two digits.
        _hours.text = string.Format("{0:00}", span.Days * 24 + span.Hours);
        _minutes.text = string.Format("{0:00}", span.Minutes);
    }

    private IEnumerator CountDonwAnim()
    {
        while (true)
        {
            TimeSpan countdown = GetTimeSpan();

            // Zero is what GetTimeSpan returns for an expired offer; hiding the object and
            // breaking ends the loop.
            if (countdown.Equals(TimeSpan.Zero))
            {
                gameObject.SetActive(false);
                break;
            }

            SetCountDown(countdown);

            _tips.gameObject.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            SetCountDown(countdown);

            _tips.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.5f);
        }
    }
}
