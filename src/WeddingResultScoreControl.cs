/*
 * Drives the score part of the result popup: hearts fly from scoring rows to the score bar, then
 * the total counts up and the rating title appears. SetResult must be called before any heart
 * plays, since the count-up and title read the stored score and rating. OnFinish fires 0.5 s after
 * the rating shows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class WeddingResultScoreControl : MonoBehaviour
{
	[SerializeField]
	private float FlySpeed = 4;
	
	[SerializeField]
	private Text m_TextScore;
	[SerializeField]
	private GameObject m_Heart;
	[SerializeField]
	private Image m_ResultImage;
	[SerializeField]
	private Text m_ResultText;

	[SerializeField]
	private Animation m_TittleAniamtion;

	[SerializeField]
	private GameObject m_HeartPrefabs;

	private int m_ResultScore;
	private WeddingResultType m_ResultType;

	public Action OnFinish;

	public void SetResult (int resultScore,WeddingResultType resultType)
	{
		m_ResultScore = resultScore;
		m_ResultType = resultType;
	}
	
	public IEnumerator PlayHeart (WeddingResultItem item, bool playScoreResut)
	{
		// Each heart is a clone placed beside the prefab at the row's heart position. Flight time
		// is distance over FlySpeed, e.g. 2 units at 4 gives 0.5 s, and the heart is destroyed
		// after its arrival pulse.
		GameObject heart = Instantiate (m_HeartPrefabs, m_HeartPrefabs.transform.parent);
		heart.transform.position = item.Heart.transform.position;
		Vector3 end = m_Heart.transform.position;
		float time = (heart.transform.position - end).magnitude / FlySpeed;
		Debug.LogError ("PlayHeart tiem = "+time);
		heart.gameObject.SetActive (true);
		LeanTween.move (heart, end, time).setEaseInOutSine ();

		LeanTween.scale (heart, Vector3.one,0.15f);
		// The bar sound plays 0.5 s after launch, regardless of flight time.
		LeanTween.delayedCall (0.5f, () => {
			TallenorAudio.PlaySound ("sound_effect/hearts_add_to_bar", false);
		});
		yield return new WaitForSeconds (time);
		// WeddingResultControl passes true for only one heart, so the count-up starts once, when
		// that heart lands.
		if (playScoreResut) {
			StartCoroutine (PlayScoreResult ());
		}
		LeanTween.scale (heart, Vector3.one * 1.1f, 0.1f).setLoopPingPong (1).setDestroyOnComplete (true);
	}

	private IEnumerator PlayScoreResult ()
	{
		// The count-up lasts score/30 seconds, e.g. 90 points take 3 s. The text shows the
		// truncated fraction and is set to the exact score when done.
		float time = m_ResultScore / 30f;
		TallenorAudio.PlayOnTarget (m_TextScore.gameObject,"Sfx/Video 2/Common/score_counter_loop-1.16",true);
		LeanTween.value (gameObject, (percent) => {
			m_TextScore.text = ((int)(m_ResultScore * percent)).ToString ();
		}, 0, 1, time).setOnComplete (() => {
			m_TextScore.text = m_ResultScore.ToString ();
			TallenorAudio.StopOnTarget(m_TextScore.gameObject);
		});
		// The extra 0.2 s lets the final number stay on screen before the rating plays.
		yield return new WaitForSeconds (time + 0.2f);
		yield return PlayResultImage ();
	}

	public IEnumerator PlayResultImage ()
	{
		yield return new WaitForSeconds (0.3f);
		UpdateResultTittle ();
		m_ResultImage.gameObject.SetActive (true);
		m_ResultText.gameObject.SetActive (true);
		m_TittleAniamtion.Play ();
		TallenorAudio.PlaySound ("sound_effect/excellent", false);
		// OnFinish is called through a delayed call bound to the result image object.
		LeanTween.delayedCall (m_ResultImage.gameObject, 0.5f, OnFinish);
		// An Excellent rating also records an achievement item.
		if (m_ResultType == WeddingResultType.Excellent)
		{
			GameCenterData.Instance.AddItem ("achievement_excellentplanner");
		}
	}

	private void UpdateResultTittle ()
	{
		switch (m_ResultType) {
		case WeddingResultType.Amazing:
			TallenorSprite.SetSprite (m_ResultImage, "rating_amazing", false);
			m_ResultText.text = GameLocalization.Get ("txt_result_amazing");
			break;
		case WeddingResultType.Excellent:
			TallenorSprite.SetSprite (m_ResultImage, "rating_excellent", false);
			m_ResultText.text = GameLocalization.Get ("txt_result_excellent");
			break;
		case WeddingResultType.Great:
			TallenorSprite.SetSprite (m_ResultImage, "rating_great", false);
			m_ResultText.text = GameLocalization.Get ("txt_result_great");
			break;
		case WeddingResultType.Good:
			TallenorSprite.SetSprite (m_ResultImage, "rating_good", false);
			m_ResultText.text = GameLocalization.Get ("txt_result_good");
			break;
		// Okey reuses the good sprite with its own okay text.
		case WeddingResultType.Okey:
			TallenorSprite.SetSprite (m_ResultImage, "rating_good", false);
			m_ResultText.text = GameLocalization.Get ("txt_result_okay");
			break;
		    
		}
	}
}
