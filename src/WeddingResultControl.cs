/*
 * Shows the wedding result popup. Task targets from the result data become rows that light up one
 * after another. Hearts then fly from each scoring row to the score bar, the total counts up, and
 * the rating title appears. SetRoleTexture must run before Start, because Start builds the rows
 * from the stored result data. Touch is disabled while Play runs and is re-enabled through the
 * score control's OnFinish. CalculateResult then turns the score into XP and mission completion
 * and dispatches it through AddScoreSignal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game.Task;
using Game.Wedding;
using Game.SaveModule;
using UnityEngine;
using UnityEngine.UI;

public class WeddingResultControl : GameBackView
{
	[SerializeField] private RawImage m_BoyImage;
	[SerializeField] private RawImage m_GirlImage;
	[SerializeField] private Text m_BoyName;
	[SerializeField] private Text m_GirlName;
	[SerializeField] private Transform m_GirdRoot;
	[SerializeField] private TallenorUINormalButton m_CloseButton;
	[SerializeField] private WeddingResultScoreControl m_ScoreControl;
	[SerializeField] private GameObject m_ScaleParent;

	[SerializeField] protected float FlySpeed = 0.8f;

	public Action OnFinish;

	private List<WeddingResultItem> m_ItemList;

	private WeddingResultData m_RresultData;
	private int m_ResultScore;
	/// <summary>
	/// True from ShowPopup until Play ends; ClosePopup does nothing while it is set, and the first
	/// close sets it again so closing happens once.
	/// </summary>
	private bool m_InClose;

	[Inject]
	public GameSaveModule SaveModule { get; set; }
	
	[Inject]
	public Game.Task.AddScoreSignal AddScoreSignal { get; set; }
	
	public static WeddingResultControl Create (Transform parent)
	{
		return TallenorLoad.Instantiate<WeddingResultControl> ("wedding_popup_result", parent,TallenorLoad.TransStayOption.Local);
	}
	
	protected override void Start ()
	{
		base.Start ();
		InitTask ();
		m_CloseButton.OnClickEvent += ClosePopup;
		m_ScoreControl.OnFinish = OnPlayFinish;
		// The popup starts collapsed; ShowPopup scales it to full size over 0.5 s.
		m_ScaleParent.transform.localScale = Vector3.zero;
	}

	public IEnumerator ShowPopup ()
	{
		m_InClose = true;
		TallenorAudio.PlaySound ("sound_effect/popup", false);
		m_ScaleParent.transform.localScale = Vector3.zero;
		gameObject.SetActive (true);
		LeanTween.scale (m_ScaleParent, Vector3.one, 0.5f).setEase (LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds (0.5f);
	}

	public void SetRoleTexture (WeddingResultData resultData)
	{
		m_RresultData = resultData;
		m_BoyImage.texture = resultData.HeadIcon_Boy;
		m_GirlImage.texture = resultData.HeadIcon_Girl;

		string roleName = resultData.roleName;
		// roleName is split at its first '-' into boy and girl names, e.g. "A-B" gives "A" and
		// "B"; without a '-' IndexOf returns -1 and Substring throws.
		int index = roleName.IndexOf ("-");
		m_BoyName.text = roleName.Substring (0, index);
		m_GirlName.text = roleName.Substring (index + 1, roleName.Length - index - 1);
	}

	private void InitTask ()
	{
		m_ItemList = new List<WeddingResultItem> ();
		List<TaskItem> taskItems = m_RresultData.taskData.TaskItemsList;
		// A task with no target items still gets one row, built from the task's completion state
		// and type icon; otherwise each target gets its own row. A row scores only when its task
		// is complete, and GetScore then uses the target's own Complete flag.
		foreach (TaskItem taskItem in taskItems) {
			if (taskItem.TaskTargetItems.Count <= 0) {
				TaskTargetItem targetTem = new TaskTargetItem ();
				targetTem.Complete = taskItem.TaskCompleteState;	
				targetTem.IconName = taskItem.TaskType.AnyRequestIcon ();
				targetTem.TargetItem = taskItem.TaskType.ToString ();
				WeddingResultItem item = WeddingResultItem.Create (targetTem, taskItem.TaskType, m_GirdRoot);
				item.SetScore (
					taskItem.TaskCompleteState ? WeddingResultGLD.GetScore (taskItem.TaskType, targetTem.Complete) : 0);
				m_ItemList.Add (item);
			} else {
				foreach (var targetItem in taskItem.TaskTargetItems) {
					WeddingResultItem item = WeddingResultItem.Create (targetItem, taskItem.TaskType, m_GirdRoot);
					item.SetScore (taskItem.TaskCompleteState
						? WeddingResultGLD.GetScore (taskItem.TaskType, targetItem.Complete)
						: 0);
					m_ItemList.Add (item);
				}
			}
		}
	}

	public IEnumerator Play ()
	{
		CheckAchievement();
		TallenorMainController.Instance.TouchEnable = false;
		int count = 1;
		foreach (WeddingResultItem item in m_ItemList) {
			// Rows play in order with rising success sounds: the first row plays success_1, the
			// second success_2, and every later row success_3.
			if (count == 1)
				TallenorAudio.PlaySound ("sound_effect/success_1", false);
			else if (count == 2)
				TallenorAudio.PlaySound ("sound_effect/success_2", false);
			else
				TallenorAudio.PlaySound ("sound_effect/success_3", false);
			count++;
			yield return item.Play ();
		}
		
		// Rows with score 0 are skipped. The first scoring row's heart also starts the count-up
		// and rating, while the rest only fly. With no scoring row, the rating image plays
		// directly.
		m_ResultScore = m_RresultData.GetResultScore ();
		WeddingResultType resultType = m_RresultData.GetResultType ();
		m_ScoreControl.SetResult (m_ResultScore, resultType);
		yield return new WaitForSeconds (0.2f);
		bool GoPlayScore = false;
		for (int i = 0; i < m_ItemList.Count; i++) {
			WeddingResultItem item = m_ItemList [i];
			if (item.Score != 0) {
				if (!GoPlayScore) {
					GoPlayScore = true;
					StartCoroutine (m_ScoreControl.PlayHeart (item, GoPlayScore));
				} else {
					StartCoroutine (m_ScoreControl.PlayHeart (item, false));
				}
				
				yield return new WaitForSeconds (0.15f);
			}
		}
		if (!GoPlayScore) {
			StartCoroutine (m_ScoreControl.PlayResultImage ());
		}
		m_InClose = false;
	}

	private void CheckAchievement()
	{
		// Reads the result held in SaveModule rather than m_RresultData. Each completed target of
		// a completed task records achievement data, and bonus tasks add one more item per target.
		List<TaskItem> taskItems = SaveModule.WeddingResultData.taskData.TaskItemsList;
		foreach (TaskItem taskItem in taskItems) {
			if (!taskItem.TaskCompleteState) {
				continue;
			}
			bool isBouns = taskItem.TaskType.IsBounsTask();
			foreach (var targetItem in taskItem.TaskTargetItems)
			{
				if (!targetItem.Complete) {
					continue;
				}
				GameCenterData.Instance.AddUserData("achievement_thoroughplanner", taskItem.TaskType.ToString());
				GameCenterData.Instance.AddItem("key_allttar");
				if (isBouns) {
					GameCenterData.Instance.AddItem("key_completionist");
				}
			}
		}
	}

	private void OnPlayFinish ()
	{
		TallenorMainController.Instance.TouchEnable = true;
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		// Assets held by the result data are released together with the popup.
		if (m_RresultData != null) {
			m_RresultData.ClearAssets ();
		}
	}
	
	public void ClosePopup (TallenorUINormalButton button)
	{
		if (m_InClose) {
			return;
		}
		m_InClose = true;
		if (OnFinish != null) {
			OnFinish ();
		}
		TallenorAudio.PlaySound ("Sfx/Video 2/Common/finish_mission_tap_photo_card-1.13", false);
		FtueDDNAExtensions.TutorialStepComplete ("Mission1_complete");
	}
	
	/// <summary>
	/// Back behaves like the close button, including the m_InClose guard.
	/// </summary>
	protected override void OnBackButtonClick ()
	{
		base.OnBackButtonClick ();
		ClosePopup (null);
	}

	public void CalculateResult()
	{
		// m_ResultScore is set only in Play, so calling this earlier adds 0 XP and dispatches 0.
		GameTaskManager taskManager = TallenorRoot.GetInstance<GameTaskManager>(null);
		taskManager.AddXpValue (m_ResultScore);
		taskManager.CompleteCurMission ();
		AddScoreSignal.Dispatch (m_ResultScore);
	}
}
