/*
 * Keeps a store item pulsing between scale 1 and 1.1, enlarges it while it is pressed, and
 * restarts the pulse on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TabTale;

public class StorePopItem :  GameView,IPointerDownHandler,IPointerUpHandler
{
	private Coroutine m_CircleCoroutine;
	protected override void Start ()
	{
		base.Start ();
		transform.localScale = Vector3.one * 0.9f;
		Show ();
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		
		LeanTween.cancel (gameObject);
		// Ignores time scale, so the press feedback still plays while the game is paused.
		LeanTween.scale(gameObject, Vector3.one * 1.1f,0.2f).setIgnoreTimeScale(true);

	}

	public void OnPointerUp (PointerEventData eventData)
	{


		Show ();
	}

	void Show()
	{
		gameObject.SetActive (true);
		PlayPingpong ();
	}


	void PlayPingpong()
	{
		// Eases to scale 1 over 0.8 seconds, then loops from 1 to 1.1 and back with one second per
		// leg.
		LeanTween.scale (gameObject,Vector3.one,0.8f).setOnComplete(()=>{
			LeanTween.scale(gameObject, Vector3.one * 1.1f,1f).setLoopPingPong();
		});
	}

	public void StopPingpong()
	{
		transform.localScale = Vector3.one;
		LeanTween.cancel (gameObject);
	}
}
