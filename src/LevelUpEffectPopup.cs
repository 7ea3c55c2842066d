/*
 * Level-up popup that shows the saved level number when initialised. Once its show animation
 * finishes, it plays a sound and waits two seconds. It then shrinks the heart while moving it
 * toward _hidePos over one second, closes itself and dispatches LevelUpUIUpdateSignal.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game.Task;
using Game.SaveModule;
using System.Collections;

public class LevelUpEffectPopup : TallenorGenericPopupBase
{
    [SerializeField] Text _levelNum;
    [SerializeField] GameObject _hidePos;
    [SerializeField] GameObject _heart;

    [Inject]
    public GameSaveModule GameSaveModule { get; set; }

    [Inject]
    public LevelUpUIUpdateSignal LevelUpUIUpdateSignal { get; set; }

    protected override void Init()
    {
        base.Init();
        // Reads the level stored at Init time; later changes to LevelNum are not reflected in the
        // text.
        _levelNum.text = GameSaveModule.LevelData.LevelNum.ToString();
    }
    
    protected override void OnShowFinished()
    {
        base.OnShowFinished();
        TallenorAudio.PlaySound("Sfx/Video 2/Common/finish_mission_tap_photo_card-1.13", false);
        StartCoroutine(ShowAnim());
    }

    IEnumerator ShowAnim() 
    {
        yield return new WaitForSeconds(2f);
        float animtime = 1f;
        LeanTween.scale(_heart, Vector3.zero, animtime);
        // Sets the heart's localPosition to _hidePos's localPosition, so the two only line up if
        // they share the same parent space.
        LeanTween.moveLocal(_heart, _hidePos.transform.localPosition, animtime);
        yield return new WaitForSeconds(animtime);

        // The close is requested before the signal is dispatched, so listeners run after it.
        ClosePopup();
        LevelUpUIUpdateSignal.Dispatch();
    }

    protected override bool OnBackButtonPress()
    {
        return true;
    }
}
