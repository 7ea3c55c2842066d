/*
 * Plays the intro cutscene by chaining clips on the designer role. OnLoadingFinished starts
 * IntroScenePlay at "01"; each step plays "intro_sc" plus its name, waits the clip length and
 * moves to the name from GetNextSceneClipName, until "stop" enters the map scene.
 * OnRolePlayAnimation, registered as the designer's m_OnPlayAnimation callback, reacts to each
 * clip name by driving the bride, groom, bridesmaids, flower, camera and sounds. These roles must
 * already exist, so InitCharacter creates them first and then dispatches SceneInitFinishSignal.
 * Tapping "introContinue" cancels every coroutine and jumps to "07".
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Task;
using TabTale;

public class IntroSceneManager : GameGenericSceneBase
{
	[Inject]
	public FTUEStorySignal			StorySignal	{get;set;}

	[Inject]
	public PsdkSessionStartSignal	psdkSessionStartSignal{get;set;}

	[Inject]
	public CocoSceneInitFinishSignal SceneInitFinishSignal{get;set;}
	/// <summary>
	/// Declares that this scene dispatches its own init-finish signal; InitCharacter sends it with
	/// true once every role exists.
	/// </summary>
	protected override bool SendsInitFinish { get { return true; } }

	//资源
	[SerializeField]
	[Header("Role Pos")]
	private Transform	_originPos;
	[SerializeField]
	private Transform	_girlPos;
	[SerializeField]
	private Transform	_boyPos;
	[SerializeField]
	private Transform	_maidsPos1;
	[SerializeField]
	private Transform	_maidsPos2;
	[SerializeField]
	private Transform	_maidsPos3;
	[SerializeField]
	private Transform	_maidsPos4;
	[SerializeField]
	private Transform _uiRoot;
	[SerializeField]
	private GameObject _buildingImage;
	[SerializeField]
	private GameObject _3DSceneHotel;
	[SerializeField]
	private GameObject _3DSceneOffice;

	[SerializeField]
	private Image		_pageCoverImage;
	[SerializeField]
	private Text		_pageCoverText;

	[SerializeField]
	private GameObject	_pauseGuide;
	[SerializeField]
	private GameObject	_hummmBubble;
	[SerializeField]
	private GameObject _coverMask;

	//动画
	private CocoRoleEntity _designerPlayer;
	private CocoRoleEntity _bridePlayer;
	private CocoRoleEntity _groomPlayer;
	private CocoRoleEntity _maidsPlayer1;
	private CocoRoleEntity _maidsPlayer2;
	private CocoRoleEntity _maidsPlayer3;
	private CocoRoleEntity _maidsPlayer4;

	private CameraFollow _cameraFollow;
	private GameObject _flowerObj;
	private Animation _flowerAnimation;

	private BubblePopup _thinkBubble;
	private int _curSceneIndex = 1;
	//播放分镜
	private static Dictionary<string, int> _introPlayProcess;

	//播放结束回掉方法
	private static System.Action onSc01End;
	//播放结束回掉方法
	private static System.Action onSc02End;
	//播放结束回掉方法
	private static System.Action onSc0304End;
	private static System.Action onSc05End;
	private static System.Action onSc06End;

	private static Dictionary<string, int> _introSceneIndex;

	#region Overwritten Methods
	protected override void Awake()
	{
		base.Awake();
		// The cover mask hides the scene from Awake until IntroScenePlay lowers it, one frame
		// after clip 01 starts.
		_coverMask.SetActive(true);
	}

	protected override void Start()
	{
		base.Start();
		Init();
	}

	private void Init()
	{
		InitDatas();
		StartCoroutine(InitCharacter());
	}

	protected override void OnLoadingFinished()
	{
		base.OnLoadingFinished();
		// Finishing the load is the trigger for the whole sequence, which begins here at clip 01.
		StartCoroutine(IntroScenePlay("01"));
	}

	protected override void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName)
	{
		base.OnButtonClickWithButtonName(button, pButtonName);

		if (pButtonName.Equals("introContinue"))
		{
			HidePauseGuide();
			// Stopping all coroutines cancels the running chain, along with PlayPauseGuide and
			// AutoGuideCountDown. Without it, clip 06 would still advance to 07 when it ends, and
			// 07 would play twice.
			StopAllCoroutines();
			StartCoroutine(IntroScenePlay("07"));
		}
	}
	#endregion
	private void InitDatas()
	{
		_pageCoverImage.gameObject.SetActive(false);
		_cameraFollow = CocoLoad.Instantiate<CameraFollow>("camera@intro_sc01", transform);
		_flowerObj = CocoLoad.Instantiate("flower@model", transform, CocoLoad.TransStayOption.Local);
		_flowerAnimation = _flowerObj.GetComponent<Animation>();
		// Keeps the screen awake for the whole cutscene; PlayEnd restores the system setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	//初始化角色	
	IEnumerator InitCharacter()
	{
		// 创建 原始角色
		_designerPlayer = CoupleControl.CreateOtherRole(Game.GameRoleID.Designer02, _originPos);
		_designerPlayer.Animation.SetAnimatorController("intro_designer_animator");
		_designerPlayer.Animation.m_OnPlayAnimation = OnRolePlayAnimation;

		GameRoleDB roleDb = GameDataFactory.GetInstance().createIntroBrideGameRoleDb();
		_bridePlayer = CoupleControl.CreateRoleEntity(roleDb, _girlPos, false);
		_bridePlayer.gameObject.SetActive(true);
		_bridePlayer.transform.localPosition = _girlPos.position;
		_bridePlayer.Animation.SetAnimatorController("intro_girl_animator");

		roleDb = GameDataFactory.GetInstance().createIntroGroomGameRoleDb();
		_groomPlayer = CoupleControl.CreateRoleEntity(roleDb, _girlPos, false);
		_groomPlayer.gameObject.SetActive(true);
		_groomPlayer.transform.localPosition = _boyPos.position;
		_groomPlayer.Animation.SetAnimatorController("intro_boy_animator");


		// The same list instance goes to all four CreateRanomRoleEntity calls.
		List<string> defaultDress = new List<string>
		{
			"Bridemaids_dress_006_01",
			"bride_shoes_002_01"
		};

		_maidsPlayer1 = CoupleControl.CreateRanomRoleEntity(Game.GameRoleID.Bridesmaid, _maidsPos1, defaultDress);
		_maidsPlayer1.Animation.SetAnimatorController("intro_maids_animator_1");

		_maidsPlayer2 = CoupleControl.CreateRanomRoleEntity(Game.GameRoleID.Bridesmaid, _maidsPos2, defaultDress);
		_maidsPlayer2.Animation.SetAnimatorController("intro_maids_animator_2");

		_maidsPlayer3= CoupleControl.CreateRanomRoleEntity(Game.GameRoleID.Bridesmaid, _maidsPos3, defaultDress);
		_maidsPlayer3.Animation.SetAnimatorController("intro_maids_animator_3");

		_maidsPlayer4 = CoupleControl.CreateRanomRoleEntity(Game.GameRoleID.Bridesmaid, _maidsPos4, defaultDress);
		_maidsPlayer4.Animation.SetAnimatorController("intro_maids_animator_4");
		yield return new WaitForEndOfFrame();
		SceneInitFinishSignal.Dispatch(true);
	}


	/// <summary>
	/// Dispatches on the clip name. Each case switches roles on or off, plays the same clip name on
	/// roles, flower and camera, and schedules sounds with LeanTween.delayedCall at fixed delays in
	/// seconds. Names not listed do nothing.
	/// </summary>
	private void OnRolePlayAnimation(CCAnimationData animData)
	{
		var animName = animData.AnimName;
		switch (animName)
		{
		case "intro_sc01":
			_bridePlayer.Animation.Play(animName);
			_groomPlayer.Animation.Play(animName);
			PlayMaidsAnimation(animName);
			_cameraFollow.Play(animName, 0);
			LeanTween.delayedCall(3, () =>
			{
				CocoAudio.PlaySound(GameAudioId._1kiss_01, false);
			});
			break;
		case "intro_sc02":
			// Bride and groom vanish for clip 02; case 0304 brings back only the bride, and case
			// 08 brings back the groom.
			_groomPlayer.gameObject.SetActive(false);
			_bridePlayer.gameObject.SetActive(false);
			PlayMaidsAnimation(animName);
			_cameraFollow.Play(animName, 0);
			CocoAudio.PlaySound(GameAudioId._2claps_03, false);
			break;
		case "intro_sc0304":
			_bridePlayer.gameObject.SetActive(true);
			_bridePlayer.Animation.Play(animName);
			PlayMaidsAnimation(animName);
			// The flower clip starts one frame later than the others, through PlayFlower.
			StartCoroutine(PlayFlower(animName));
			_cameraFollow.Play(animName, 0);
			CocoAudio.PlaySound(GameAudioId._3cheering_and_clapps_06, false);
			LeanTween.delayedCall(2.7f, () =>
			{
				CocoAudio.PlaySound(GameAudioId._4throw_flowers_08, false);
			});
			LeanTween.delayedCall(3.5f, () =>
			{
				CocoAudio.PlaySound(GameAudioId._5catch_flowers_09, false);
			});
			LeanTween.delayedCall(3.7f, () =>
			{
				CocoAudio.PlaySound(GameAudioId._6land_09, false);
			});
			break;
		case "intro_sc05":
			// The bridesmaids are destroyed here, so no later case may call PlayMaidsAnimation.
			Destroy(_maidsPlayer1.gameObject);
			Destroy(_maidsPlayer2.gameObject);
			Destroy(_maidsPlayer3.gameObject);
			Destroy(_maidsPlayer4.gameObject);
			_bridePlayer.Animation.Play(animName);
			_flowerAnimation.Play(animName);
			_cameraFollow.Play(animName, 0);
			CocoAudio.PlaySound(GameAudioId._7hmmm_013, false);
			break;
		case "intro_sc06":
			_bridePlayer.Animation.Play(animName);
			_flowerAnimation.Play(animName);
			_cameraFollow.Play(animName, 0);
			StartCoroutine(PlayPauseGuide(animName));
			break;
		case "intro_sc07":
			StartCoroutine(PlayTrasferEffect(animName));
			CocoAudio.PlaySound(GameAudioId._8steps_016, false);
			break;
		case "intro_sc08":
			GameSoundControl.Instance.PlayDown(2f);
			CocoAudio.PlaySound(GameAudioId._12dreaming_street_ambiance_028, false);
			_hummmBubble.SetActive(false);
			if(_flowerObj != null)
			{
				Destroy(_flowerObj.gameObject);
			}
			_3DSceneOffice.SetActive(true);
			_3DSceneHotel.SetActive(false);
			// Needs _thinkBubble, which PlayTrasferEffect creates near the end of clip 07. The
			// white overlay that was faded in there (clear to white over 0.5 s) is faded back out
			// here over 0.3 s.
			_thinkBubble.BgWhiteCloud.gameObject.SetActive(true);
			LeanTween.value(_thinkBubble.BgWhite.gameObject, value => { _thinkBubble.BgWhite.color = value; }, Color.white, Color.clear, 0.3f);
			_groomPlayer.gameObject.SetActive(true);
			_bridePlayer.Animation.Play(animName);
			_groomPlayer.Animation.Play(animName);
			_cameraFollow.Play(animName, 0);
			break;
		case "intro_sc09":
			_bridePlayer.gameObject.SetActive(false);
			_groomPlayer.gameObject.SetActive(false);
			_cameraFollow.Play(animName, 0);
			LeanTween.delayedCall(3.4f, () =>
			{
				CocoAudio.PlaySound(GameAudioId._13tada_037, false);
			});
			break;
		}
	}

	/// <summary>
	/// Runs during clip 06. After one second it dispatches the FtueStory_intro1 step and stops the
	/// camera; after three more seconds it shows the pause guide through AutoGuideCountDown, unless
	/// the FTUE is already finished.
	/// </summary>
	IEnumerator PlayPauseGuide(string targetName)
	{
		float length = _designerPlayer.Animation._CurPlayingClip.length;
		float talkLength = length * 0.5522388f;
	    yield return new WaitForSeconds(1f);
		StorySignal.Dispatch(Game.FTUE.FtueStoryStep.FtueStory_intro1);
		_cameraFollow.Stop();
		yield return new WaitForSeconds(3);
		if(!roleStateModel.IsFtueFinished)
		{
			StartCoroutine(AutoGuideCountDown());
		}
	}

	IEnumerator PlayTrasferEffect(string targetName)
	{
		// Clears the story step set during clip 06 by dispatching Non.
		StorySignal.Dispatch(Game.FTUE.FtueStoryStep.Non);
		float length = _designerPlayer.Animation._CurPlayingClip.length;
		_flowerAnimation.Play(targetName);
		_cameraFollow.Sample(0.8f, "intro_sc06", true);
		LeanTween.scale(_hummmBubble, Vector3.one * 0.8f, 0.3f).setEaseInSine();
		CocoAudio.PlaySound(GameAudioId._10bubble_020, false);
		// Waits 0.5 s less than the clip length read above, so the think bubble exists before the
		// chain, which waits the full length, moves on to clip 08, whose case uses it. For
		// example, a 4 s clip creates the bubble at 3.5 s.
		yield return new WaitForSeconds(length - 0.5f);
		_thinkBubble = CocoLoad.Instantiate<BubblePopup>("thinkBubble", _uiRoot, CocoLoad.TransStayOption.Local);
		LeanTween.value(_thinkBubble.BgWhite.gameObject, value => { _thinkBubble.BgWhite.color = value; }, Color.clear, Color.white, 0.5f);
	}

	IEnumerator PlayFlower(string targetName)
	{
		yield return new WaitForEndOfFrame();
		_flowerAnimation.Play(targetName);
	}

	/// <summary>
	/// Handles one step of the chain. Two names are special: "pageCover" shows a cover page and
	/// plays clip 09 itself, and "stop" leaves for the map. Any other name becomes "intro_sc" plus
	/// the name, is played on the designer, and is followed after the clip length by the next step.
	/// </summary>
	IEnumerator IntroScenePlay(string clipName)
	{
		if(clipName == "pageCover")
		{
			_pageCoverImage.color = Color.clear;
			_pageCoverText.color = Color.clear;
			_pageCoverImage.gameObject.SetActive(true);
			LeanTween.value(_pageCoverImage.gameObject, value => { _pageCoverImage.color = value; }, Color.clear, Color.white, 0.2f);
			yield return new WaitForSeconds(0.2f);
			// BgWhiteCloud is hidden only once the cover is opaque, 0.2 s in; this step also needs
			// the _thinkBubble created during clip 07.
			_thinkBubble.BgWhiteCloud.gameObject.SetActive(false);
			LeanTween.value(_pageCoverImage.gameObject, value => { _pageCoverText.color = new Color(0f,0f,0f,value.a); }, Color.clear, Color.white, 0.05f);
			yield return new WaitForSeconds(1.5f);
			_designerPlayer.Animation.Play("intro_sc09");
			_buildingImage.SetActive(true);
			_3DSceneOffice.SetActive(false);
			// Image and text fade out together over 0.5 s and are deactivated when the tween
			// completes.
			LeanTween.value(_pageCoverImage.gameObject, value => { _pageCoverImage.color = value; _pageCoverText.color = new Color(0f,0f,0f,value.a); }, Color.white, Color.clear, 0.5f).setOnComplete(()=>{
				_pageCoverText.gameObject.SetActive(false);
				_pageCoverImage.gameObject.SetActive(false);
			});
			float lenth = _designerPlayer.Animation._CurPlayingClip.length;
			yield return new WaitForSeconds(lenth - 0.5f);
			// GetNextSceneClipName("stop") falls through to the default and returns "stop", so
			// after clip 09 this step goes straight to the stop branch.
			yield return StartCoroutine(IntroScenePlay(GetNextSceneClipName("stop")));
			yield break;
		}

		if(clipName == "stop")
		{
			CocoMainController.EnterScene(Game.CocoSceneID.Map);

			// The global flag lets the session-start signal fire only while the flag is still
			// false, so entering the intro again does not send it a second time.
			if (!CocoGlobalData.m_GamePlayIsStarted)
			{
				CocoGlobalData.m_GamePlayIsStarted = true;
				psdkSessionStartSignal.Dispatch();
			}

			yield break;
		}

		yield return new WaitForEndOfFrame();
		string tatgetClipName = string.Format("intro_sc{0}", clipName);
		_designerPlayer.Animation.Play(tatgetClipName);

		if(clipName.Equals("01"))
		{
			yield return new WaitForEndOfFrame();
			_coverMask.SetActive(false);
		}
		

		// The wait uses the length of the clip the designer is playing right after Play; for
		// example, a 5 s clip advances to the next step 5 s later.
		float length = _designerPlayer.Animation._CurPlayingClip.length;
		yield return new WaitForSeconds(length);
		// The next step is started rather than yielded, so each step ends here and the next runs
		// as its own coroutine, which StopAllCoroutines still cancels.
		StartCoroutine(IntroScenePlay(GetNextSceneClipName(clipName))); 
	}

	/// <summary>
	/// Maps each step to the next: 01, 02, 0304, 05, 06, 07, 08, pageCover, 09, stop. Any unknown
	/// name, "stop" included, yields "stop", so a bad name ends the intro instead of looping.
	/// </summary>
	private string GetNextSceneClipName(string suffix)
	{
		switch (suffix)
		{
		case "01":
			return "02";
		case "02":
			return "0304";
		case "0304":
			return "05";
		case "05":
			return "06";
		case "06":
			return "07";
		case "07":
			return "08";
		case "08":
			return "pageCover";
		case "pageCover":
			return "09";
		case "09":
			return "stop";
		}

		return "stop";
	}

	private void PlayMaidsAnimation(string name)
	{
		_maidsPlayer1.Animation.Play(name);
		_maidsPlayer2.Animation.Play(name);
		_maidsPlayer3.Animation.Play(name);
		_maidsPlayer4.Animation.Play(name);
	}

	private IEnumerator AutoGuideCountDown()
	{
		yield return new WaitForSeconds(0.5f);
		_pauseGuide.SetActive(true);
		// Counts unscaled time, so a changed Time.timeScale does not change how long the guide
		// stays up.
		yield return new WaitForSecondsRealtime(2);
		HidePauseGuide();
	}

	private void HidePauseGuide()
	{
		_pauseGuide.SetActive(false);
	}

	/// <summary>
	/// Hides bride and groom and hands the screen sleep timeout back to the system, undoing
	/// InitDatas.
	/// </summary>
	protected override void PlayEnd()
	{
		base.PlayEnd();
		_bridePlayer.gameObject.SetActive(false);
		_groomPlayer.gameObject.SetActive(false);
 		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
