/*
 * Dance-scene overlay with the pause button, progress bar, countdown and a photo button that
 * starts with nine shots. Start wires the buttons, sets up the shoot control on the main camera,
 * then hides the overlay until the dance control turns it on. Each tap starts a photo unless one
 * is running. A one-time photo hint appears two seconds after the dance begins, unless the player
 * has already tapped.
 */
using ZenmeNia;
using Game.Common;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class WeddingDanceUIControl : GameBackView
{
    [SerializeField]
    CocoUINormalButton m_ButtonPause;
    [SerializeField]
    ContestProcessControl m_ProcessControl;
    [SerializeField]
    CardEditShootControl m_ShootControl;
    [SerializeField]
    CardEditShootButton m_ShootButton;
    [SerializeField]
    GameCountdownControl m_Countdown;

    SimpleClickGuide _clickGuide;

    public const int SHOOT_MAXCOUNT = 9;

    public int m_ShootCount;
    [Inject]
    public GameRoleStateModel GameRoleStateModel { get; set; }

    public CardEditShootControl ShootControl
    {
        get
        {
            return m_ShootControl;
        }
    }

    public ContestProcessControl Process
    {
        get
        {
            return m_ProcessControl;
        }
    }

    public static WeddingDanceUIControl Create(Transform parent)
    {
        return CocoLoad.Instantiate<WeddingDanceUIControl>("wedding_dance_UI", parent);
    }

    protected override void Start()
    {
        base.Start();
        m_ShootButton.OnClickEvent += TakeShoot;
        m_ButtonPause.OnClickEvent += OnPauseButtonClick;

        m_ShootControl.Init();
        // Camera.main is read once here, so photos use whichever camera held the main tag at
        // Start.
        m_ShootControl.SetShootCamera(Camera.main);

        m_ShootButton.Init();
        m_ShootButton.SetCount(SHOOT_MAXCOUNT);
        m_ShootCount = SHOOT_MAXCOUNT;

        // Setup is finished before the overlay hides; WeddingDanceControl reactivates it for the
        // countdown.
        gameObject.SetActive(false);
    }

    void OnPauseButtonClick(CocoUINormalButton button)
    {
        if (GameRoleStateModel.IsFtueFinished)
        {
            WeddingPausePopup.Create();
        }
        else
        {
            WeddingPausePopup.CreateGuide();
        }

    }

    protected override void OnBackButtonClick()
    {
        base.OnBackButtonClick();
        if (GameRoleStateModel.IsFtueFinished)
        {
            WeddingPausePopup.Create();
        }
        else
        {
            WeddingPausePopup.CreateGuide();
        }
    }

    bool _isClickedTakePhoto;
    public IEnumerator PlayCountdown()
    {
        yield return m_Countdown.Play();

        m_ShootButton.Show();
        
    }

    void TakeShoot(CocoUINormalButton button)
    {
        // A tap while a shot is still running is dropped and does not count against the nine.
        if (m_ShootControl.InPlay)
            return;

        StartCoroutine(
            m_ShootControl.Play(
                    delegate
                    {
                        m_ShootCount--;
                        m_ShootButton.SetCount(m_ShootCount);
                    }
            ));
        _isClickedTakePhoto = true;
        HideGuide();
    }

    public void ShowGuide() {
        if (!GameRoleStateModel.IsWeddingPhotoGuided) {
            StartCoroutine(TakePhotoGuide());
            // The flag is saved as soon as the hint is scheduled, so the hint appears in at most
            // one dance, even if the player leaves before it shows.
            CompleteTakePhotoFlag();
        }
        
    }

    void HideGuide() {
        if (_clickGuide != null) {
            _clickGuide.Hide();
            Destroy(_clickGuide.gameObject);
        }
        CompleteTakePhotoFlag();
    }

    void CompleteTakePhotoFlag() {
        if (GameRoleStateModel.IsWeddingPhotoGuided)
            return;

        GameRoleStateModel.IsWeddingPhotoGuided = true;

        GameRoleStateModel.PublicSave();
    }

    IEnumerator TakePhotoGuide() {
        yield return new WaitForSeconds(2);
        // After the 2 s wait the hint is skipped if a photo was already taken; otherwise it shows
        // for 2.5 s and then hides.
        if (_isClickedTakePhoto) {
            yield break;
        }
        
        if (_clickGuide == null) {
            _clickGuide = SimpleClickGuide.Create(m_ShootButton.transform);
        }
        _clickGuide.Show();
        yield return new WaitForSeconds(2.5f);
        HideGuide();
    }
}
