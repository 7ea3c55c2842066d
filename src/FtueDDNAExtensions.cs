using System;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_IOS
#endif
using ZenmeNia;
using Game;
public class FtueDDNAExtensions
{
    public const string Office_missions = "Office_missions";
    public const string Mission1 = "Mission1";
    public const string Mission1_task1 = "Mission1_task1";
    public const string Mission1_dressup = "Mission1_dressup";
    public const string Mission1_dressup_boy = "Mission1_dressup_boy";
    public const string Mission1_wedding_enter = "Mission1_wedding_enter";
    public const string Mission1_wedding_dance_type = "Mission1_wedding_dance_type";
    public const string Mission1_wedding_dancers = "Mission1_wedding_dancers";
    public const string Mission1_wedding_move_selection = "Mission1_wedding_move_selection";
    public const string Mission1_wedding_photo = "Mission1_wedding_photo";
    public const string Mission1_complete = "Mission1_complete";
    public const string Day1_complete = "Day1_complete";

    private static Dictionary<string, TutorialInfo> _tutorialDDNAConfig = new Dictionary<string, TutorialInfo>()
    {
        {Office_missions, new TutorialInfo(1)},
        {Mission1, new TutorialInfo(2)},
        {Mission1_task1, new TutorialInfo(3)},
        {Mission1_dressup, new TutorialInfo(4)},
        {Mission1_dressup_boy, new TutorialInfo(5, false)},
        {Mission1_wedding_enter, new TutorialInfo(6)},
        {Mission1_wedding_dance_type, new TutorialInfo(7)},
        {Mission1_wedding_dancers, new TutorialInfo(8)},
        {Mission1_wedding_move_selection, new TutorialInfo(9)},
        {Mission1_wedding_photo, new TutorialInfo(10)},
        {Mission1_complete, new TutorialInfo(11)},
        {Day1_complete, new TutorialInfo(12)},
    };



    public static void TutorialStepStart(string stepName)
    {
        GameRecordStateModel recordModel = CocoRoot.GetInstance<GameRecordStateModel>();
        if (recordModel.GetInt(stepName) != 0)
            return;

        

        recordModel.SetData(stepName, 1);

        if (!_tutorialDDNAConfig.ContainsKey(stepName))
        {
            Debug.LogError("---------no this key DDNA");
            return;
        }


        TutorialInfo info = _tutorialDDNAConfig[stepName];
        var myString = "started_FTUEtutorial";
        TabTale.Plugins.PSDK.PSDKMgr.Instance.GetAnalyticsService().TutorialStep(
            info.IsMandatory, info.Index, stepName, myString);
        Debug.LogError(info.Index + "-----------" + myString + "------" + stepName);
    }

    public static void TutorialStepComplete(string stepName)
    {

        GameRecordStateModel recordModel = CocoRoot.GetInstance<GameRecordStateModel>();
        if (recordModel.GetInt(stepName) != 1)
            return;

        if (!_tutorialDDNAConfig.ContainsKey(stepName))
        {
            Debug.LogError("---------no this key DDNA");
            return;
        }


        TutorialInfo info = _tutorialDDNAConfig[stepName];

        recordModel.SetData(stepName, 2);

        var myString = "completed_FTUEtutorial";
        TabTale.Plugins.PSDK.PSDKMgr.Instance.GetAnalyticsService().TutorialStep(
            info.IsMandatory, info.Index, stepName, myString);
        Debug.LogError(info.Index + "-----------" + myString + "--------" + stepName);
    }

}
