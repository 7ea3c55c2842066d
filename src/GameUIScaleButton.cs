/*
 * A scale-tween button that, when played while active, reruns its scale tween. When inactive it
 * activates, grows from zero with an elastic ease over one second, then starts the tween. Every
 * play also sounds a cue and spawns a particle under the button.
 */
using ZenmeNia;

public class GameUIScaleButton : TallenorUITweenScaleButton
{

    protected override void Awake()
    {
        // Set before base.Awake so these values are already in place when it runs.
        isIntervalScale = false;
        pingpongTime = 1f;
        base.Awake();

    }

    public void PlayWithEffect()
    {
        if (gameObject.activeSelf)
        {
            PlayTweenScale();
			UnityEngine.Debug.LogError("--------------");
		}
        else
        {
            gameObject.SetActive(true);
            transform.localScale = UnityEngine.Vector3.zero;
            LeanTween.scale(gameObject, UnityEngine.Vector3.one * 1f, 1f).setEase(LeanTweenType.easeOutElastic).setOnComplete(PlayTweenScale);
        }

        TallenorAudio.PlaySound("Sfx/Video 1/Common/finish_task_0.1");
        TallenorLoad.Instantiate("particle_getfree", transform, TallenorLoad.TransStayOption.Local);
    }
}
