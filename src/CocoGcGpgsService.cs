/*
 * A lazily created singleton that survives scene loads and lets social-platform sign-in start only
 * once a stored age is over 12. It also forwards leaderboard and achievement requests to the
 * injected social service. ShowAgeGatePopup authenticates at once if an age is already recorded.
 * Otherwise it opens an age popup and tries to authenticate when that popup finishes closing. The
 * age is kept in the record-state model under one fixed key, which SetAgeGateAge,
 * AgeGateAgeSelected and IsGcGpgsAllowed all share. Score and progress calls made by name look up
 * the platform id in a config model before reporting.
 */
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class CocoGcGpgsService : GameView
{
    #region property
    [Inject]
    public Game.GameRecordStateModel recordStateModel { get; set; }
    [Inject]
    public IModalityManager modalityManager { get; set; }
    [Inject]
    public ISocialService socialService { get; set; }
    [Inject]
    public NetworkCheck networkCheck { get; set; }

    [Inject]
    public LeaderboardConfigModel leaderboardConfigModel { get; set; }

    [Inject]
    public RequestShowLeaderboardSignal showLeaderboardSignal { get; set; }

    [Inject]
    public AchievementsConfigModel achieveConfigModel { get; set; }

    [Inject]
    public RequestShowAchievementsSignal showAchievementsSignal { get; set; }

    private static CocoGcGpgsService instance = null;
    public static CocoGcGpgsService Instance
    {
        get
        {
            // The first access builds a new GameObject with this component and keeps it across
            // scene loads; because OnDestroy clears the field, the next access after a destroy
            // builds a fresh one.
            if (instance == null)
            {
                var obj = new GameObject("CocoGcGpgsService");
                instance = obj.AddComponent<CocoGcGpgsService>();
                DontDestroyOnLoad(obj);
            }
            return instance;
        }
    }

    private const string ageGatePopupPath = "GameAgeGatePopup";
    private const string ageGateAgeKey = "GameAgeGateAgeKey";

    private bool processingAgeGate = false;
    private IModalHandle ageGateModalHandle;
    #endregion

    #region life circle
    protected override void OnRegister() {
        base.OnRegister();
    }

    protected override void OnUnRegister() {
        base.OnUnRegister();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the static lets Instance create a new object after this one is gone instead of
        // returning a destroyed component.
        instance = null;
    }
    #endregion

    #region common
    public void ShowAgeGatePopup() {
        if (AgeGateAgeSelected)
        {
            this.AuthenticateGcGpgs();
            return;
        }
        // Stops a second popup from opening while one is still up; OnAgeGatePopupClose resets the
        // flag.
        if (processingAgeGate)
        {
            return;
        }
        this.processingAgeGate = true;
        ageGateModalHandle = modalityManager.Add(new AppModalHandle(ageGatePopupPath, IModalMaskType.NonMasked), true, false);
        ageGateModalHandle.CloseCompleteEvent += this.OnAgeGatePopupClose;
    }

    /// <summary>
    /// Runs when the modal finishes closing, whatever the player chose; AuthenticateGcGpgs still
    /// checks the age itself, so a popup closed without a stored age over 12 starts no sign-in.
    /// </summary>
    private void OnAgeGatePopupClose(IModalHandle pHandle)
    {
        this.AuthenticateGcGpgs();
        this.processingAgeGate = false;
        // Unsubscribing keeps this handle's later close events from calling back here.
        ageGateModalHandle.CloseCompleteEvent -= this.OnAgeGatePopupClose;
    }

    public void SetAgeGateAge(int pAge)
    {
        var eventParameters = new Dictionary<string, object>();
        eventParameters.Add("Age", pAge);
        // Storing any value makes AgeGateAgeSelected true, so later ShowAgeGatePopup calls skip
        // the popup and go straight to authentication.
        recordStateModel.SetData(ageGateAgeKey, pAge);
    }

    public bool AgeGateAgeSelected
    {
        get
        {
            return recordStateModel.HasKey(ageGateAgeKey);
        }
    }

    public bool IsGcGpgsAllowed
    {
        get
        {
            // A missing key becomes -1, so no recorded age is treated the same as a young age; for
            // example, 12 gives false and 13 gives true.
            int age = recordStateModel.HasKey(ageGateAgeKey) ? recordStateModel.GetInt(ageGateAgeKey) : -1;
            return age > 12;
        }
    }

    public void AuthenticateGcGpgs() {
        if (!IsGcGpgsAllowed)
        {
            return;
        }
        Debug.LogError("Initialize social service");
        // Subscribes before Init so the handler is already attached when Init runs.
        socialService.onAuthenticateEvent += onAuthenticateEvent;
        Debug.LogError("SocialService.Init");
        socialService.Init();
    }

    private void onAuthenticateEvent(bool success)
    {
        Debug.LogError("onAuthenticateEvent " + success);
        if (success)
        {
        }
    }

    public bool IsGcGpgsReady {
        get{
            // Reports only the service's current sign-in state; it does not check the age gate.
            bool authenticated = socialService.IsAuthenticated;
            return authenticated;
        }
    }
    #endregion

    #region leaderboard
    public void ShowLeaderboard() {
        socialService.ShowLeaderboard();
    }
    #endregion

    #region achievements
    public void ShowAchievements() {
        socialService.ShowAchievements();
    }
    public void SetLeaderboardScoreByName(string pLeaderboardName, int pScore)
    {
        // The config model maps the readable name to the platform id before the score is sent.
        var leaderboardId = leaderboardConfigModel.GetLeaderboardId(pLeaderboardName);        
        SetLeaderboardScoreById(leaderboardId, pScore);
    }

    public void SetLeaderboardScoreById(string pLeaderboardId, int pScore)
    {
        socialService.SetPlayerScore(pLeaderboardId, pScore);
    }

    /// <summary>
    /// The default of 100 reports full progress when the caller passes no value.
    /// </summary>
    public void SetAchievementProgressByName(string pAchievemenName, int pProgress = 100)
    {
        var achievementId = achieveConfigModel.GetAchievementId(pAchievemenName);        
        SetAchievementProgressById(achievementId, pProgress);
    }

    public void SetAchievementProgressById(string pAchievemenId, int pProgress)
    {
        socialService.ReportProgress(pAchievemenId, pProgress);
    }
    #endregion
}
