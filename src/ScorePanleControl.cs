/*
 * Displays the level, score and rank read from GameSaveModule.LevelData, and animates score gains.
 * The text is filled in Start and refreshed when the level-up, add-score or rank signals fire.
 * recordScore is the total the on-screen counter runs toward. It starts from the saved score and
 * is advanced by each AddScore call, apart from the save data.
 */
using ZenmeNia;
using Game;
using Game.SaveModule;
using Game.Task;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class ScorePanleControl : GameView
{
    [Inject]
    public GameSaveModule GameSaveModule { get; set; }
    [Inject]
    public LevelUpUIUpdateSignal LevelUpSignal { get; set; }
    [Inject]
    public AddScoreSignal AddScoreSignal { get; set; }

    [Inject]
    public RankUIUpdateSignal RankUIUpdateSignal { get; set; }
    [SerializeField]
    private Text _levelText;
    [SerializeField]
    private Text _ScoreText;
    [SerializeField]
    private Text _scoreTip;
    [SerializeField]
    private Text _rankLevel;
    private int recordScore;

    private float _animTime = 1;
    protected override void AddListeners()
    {
        base.AddListeners();

        LevelUpSignal.AddListener(UpdateLevel);
        AddScoreSignal.AddListener(AddScore);
        RankUIUpdateSignal.AddListener(UpdateRank);
    }
    protected override void RemoveListeners()
    {
        LevelUpSignal.RemoveListener(UpdateLevel);
        AddScoreSignal.RemoveListener(AddScore);
        RankUIUpdateSignal.RemoveListener(UpdateRank);
        base.RemoveListeners();
    }
    protected override void Start()
    {
        base.Start();
        InitUI();
    }
    private void InitUI()
    {
        UpdateLevel();
        // Seeds the local counter from the save once; later gains are added to it rather than
        // re-read.
        recordScore = GameSaveModule.LevelData.ScoreNum;
        this.SetScoreNum(recordScore);
        this._scoreTip.gameObject.SetActive(false);
        UpdateRank();
    }
    private void UpdateRank()
    {
        _rankLevel.text = string.Format("{0}th", GameSaveModule.LevelData.CurRank);
    }
    private void UpdateLevel()
    {
        _levelText.text = string.Format("{0}", this.GameSaveModule.LevelData.LevelNum);
    }
    private void SetScoreNum(int score)
    {
        this._ScoreText.text = score.ToString();
    }

    private void AddScore(int num)
    {
        this._scoreTip.gameObject.SetActive(true);
        this._scoreTip.text = "+" + num;


        // The tip is reset to full opacity at local y 0. Over _animTime (1 second) it fades to 0
        // while rising to y 20, and it hides when the fade completes.
        this.SetGrahicAlpha(this._scoreTip, 1);
        _scoreTip.transform.SetLocal_Y(0);
        LeanTween.value(this._scoreTip.gameObject, value => this.SetGrahicAlpha(this._scoreTip, value), 1, 0, this._animTime).onComplete = delegate ()
        {
            this._scoreTip.gameObject.SetActive(false);
        };
        LeanTween.moveLocalY(this._scoreTip.gameObject, 20, this._animTime);


        // The counter tweens from the old total to the new one, truncated by the int cast. For
        // example, a recordScore of 40 with num 15 counts up to 55. recordScore advances at once,
        // so a gain during the tween starts from the new total.
        LeanTween.value(this._ScoreText.gameObject,(value)=> SetScoreNum((int)value), recordScore, recordScore + num, this._animTime);
        recordScore += num;
    }
    private void SetGrahicAlpha(Graphic content, float alpha)
    {
        Color color = content.color;
        color.a = alpha;
        content.color = color;
    }
}
