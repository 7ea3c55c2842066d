/*
 * Pause popup for the dance, in a normal and a guide variant. Creating it freezes time, Start
 * pauses all audio, and closing sets the time scale back to 1 and resumes audio. The map button
 * closes the popup before entering the map scene, so time is running again on the way out.
 */
using ZenmeNia;
using UnityEngine;
using TabTale;
using Game;

public class WeddingPausePopup : CocoGenericPopupBase {
    [SerializeField]
    CocoUINormalButton m_ButtonMap;

    bool m_GoMapEnable;

    public static void Create()
    {
        Time.timeScale = 0;
        CocoMainController.ShowPopup("wedding_popup_pause", IModalMaskType.Masked, Game.CocoAudioID.None);
    }

    public static void CreateGuide()
    {
        Time.timeScale = 0;
        CocoMainController.ShowPopup("wedding_popup_pause_guide", IModalMaskType.Masked, Game.CocoAudioID.None);
    }

    protected override void Start()
    {
        base.Start();
        CocoAudio.PauseAll(true);
        m_ButtonMap.OnClickEvent += OnMapButtonClick;
    }

    void OnMapButtonClick(CocoUINormalButton button)
    {
        m_GoMapEnable = true;
        ClosePopup();
        CocoMainController.EnterScene(CocoSceneID.Map);
    }

    protected override void ClosePopup() {
        base.ClosePopup();
        Time.timeScale = 1;
        CocoAudio.PauseAll(false);
    }
}
