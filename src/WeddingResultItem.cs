/*
 * One row of the result popup: it shows a task target's icon and score, and its Play coroutine
 * marks the row complete with a short animation. WeddingResultControl reads Score and Heart to
 * decide which rows send hearts and where each heart starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game.Task;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class WeddingResultItem : MonoBehaviour
{
	[SerializeField]
	private Image m_Icon;
	[SerializeField]
	private Image m_BG;
	[SerializeField]
	private Text m_TextScore;
	[SerializeField]
	private GameObject m_CompleteSign;
	[SerializeField]
	private GameObject m_Heart;

	[SerializeField]
	private Sprite m_SpriteRed;
	[SerializeField]
	private Sprite m_SpriteGreen;

	private TaskTargetItem m_TaskInfo;
	private TaskType m_Type;
	private int m_Score;

	public int Score {
		get{ return m_Score; }
	}

	public GameObject Heart {
		get{ return m_Heart; }
	}

	public static WeddingResultItem Create (TaskTargetItem taskInfo, TaskType type, Transform parent)
	{
		WeddingResultItem item = TallenorLoad.Instantiate<WeddingResultItem> ("wedding_result_item", parent,TallenorLoad.TransStayOption.Local);
		item.Init (taskInfo, type);
		return item;
	}

	public void SetScore (int score)
	{
		m_Score = score;
		// Always prefixed with '+', so a score of 0 reads "+0".
		m_TextScore.text = "+" + m_Score.ToString ();
	}

	public void Init (TaskTargetItem taskInfo, TaskType type)
	{
		m_TaskInfo = taskInfo;
		m_Type = type;
		SetImage (taskInfo);
		m_CompleteSign.SetActive (false);
	}

	public IEnumerator Play ()
	{
		// Completed targets switch to the green background, scale the check mark from half to full
		// size and pulse the row to 1.1 and back; the wait is 0.25 s for completed rows and 0.3 s
		// otherwise.
		if (m_TaskInfo.Complete) {
			m_BG.sprite = m_SpriteGreen;
			m_CompleteSign.gameObject.SetActive (true);
			m_CompleteSign.transform.localScale = Vector3.one * 0.5f;
			LeanTween.scale (m_CompleteSign, Vector3.one, 0.35f).setEaseInOutBack ();
			LeanTween.scale (gameObject, Vector3.one * 1.1f, 0.15f).setLoopPingPong (1);
			yield return new WaitForSeconds (0.25f);
		} else {
			yield return new WaitForSeconds (0.3f);
		}
	}

	public Image Icon {
		get {
			return m_Icon;
		}
		set {
			m_Icon = value;
		}
	}

	public void SetImage (TaskTargetItem info)
	{
		// Without an icon, nothing is set and the size is not reset.
		if (m_Icon == null) {
			return;
		}
		// With ExtraSprite, the icon shows IconName plus "_a", and a new child image named
		// mainImage shows IconName on top of it; the material then goes to the child instead of
		// the icon.
		if (!info.ExtraSprite) {
			TallenorSprite.SetSprite (m_Icon, info.IconName);
			if (!info.IconMaterial.IsNullOrEmpty ()) {
				Material material = Resources.Load<Material> (info.IconMaterial);
				m_Icon.material = material;
			}
			
		} else {
			TallenorSprite.SetSprite (m_Icon, info.IconName + "_a");
			GameObject mainGo = new GameObject ("mainImage");
			mainGo.transform.SetParent (m_Icon.transform);
			mainGo.transform.SetTransformZero ();
			mainGo.layer = m_Icon.gameObject.layer;
			Image mainImage = mainGo.AddComponent<Image> ();
			TallenorSprite.SetSprite (mainImage, info.IconName);
			if (!info.IconMaterial.IsNullOrEmpty ()) {
				Material material = Resources.Load<Material> (info.IconMaterial);
				mainImage.material = material;
			}
		}
		ResetImageSize ();
	}

	private void ResetImageSize ()
	{
		// Spa icons are fitted into an 80 by 80 box by the smaller factor; e.g. a 160 by 100 rect
		// gives min(0.8, 0.5) = 0.5. The listed types use 1.15 and all others use 1.
		if (m_Type == TaskType.Spa) {
			float hFactor = 80f / m_Icon.rectTransform.GetHeight ();
			float wFactor = 80f / m_Icon.rectTransform.GetWidth ();
			m_Icon.transform.localScale = Vector3.one * Math.Min (hFactor, wFactor);
		} else {
			float scale = 1;
			switch (m_Type) {
			case TaskType.BestMan:
			case TaskType.Bridesmaids:
			case TaskType.BridalSaloon:
			case TaskType.GroomSaloon:
				scale = 1.15f;
				break;
			case TaskType.BeautyArtist:
			case TaskType.BeautyArtist_boy:
				scale = 1.15f;
				break;
			case TaskType.Cake:
				scale = 1.15f;
				break;
			case TaskType.ThanksCard:
				scale = 1.15f;
				break;
			}
			m_Icon.transform.localScale = Vector3.one * scale;
		}

	}
}
