/*
 * Drives the cover scene. On start it asks for the age gate popup, hides the start button, and
 * shows the intro button only once the intro is finished. The start button is revealed by an
 * elastic scale animation, either when loading ends with an age already chosen or when the age
 * gate popup closes. Pressing start opens the map if the intro is done and the intro otherwise.
 * The session start signal is sent only on the first map entry, guarded by a global flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using ZenmeNia;
using TabTale;

namespace Game {
    public class GameCoverSceneManage : GameGenericSceneBase
    {
        [SerializeField] CocoUITweenScaleButton _btnStart;
        [SerializeField] GameObject _introBtn;

		[Inject] public PsdkSessionStartSignal psdkSessionStartSignal { get; set; }

      	protected override void Start()
        {
            base.Start();

            CocoGcGpgsService.Instance.ShowAgeGatePopup();

            // Stays hidden until an age is chosen, because only StartButtonAnim makes it visible
            // again.
            _btnStart.gameObject.SetActive(false);                                                      
            CheckFtue();
        }
		
		private void CheckFtue()
		{
			if(roleStateModel.IsIntroFinished)
			{
				_introBtn.SetActive(true);
			}
			else
			{
				_introBtn.SetActive(false);
			}
		}

        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();

            // If no age is chosen yet, OnPopupClose starts the same animation once the age gate
            // popup closes.
            if (CocoGcGpgsService.Instance.AgeGateAgeSelected) {
                StartCoroutine(StartButtonAnim());
            }
        }

        IEnumerator StartButtonAnim(float pTime = 0)
        {
            yield return new WaitForSeconds(pTime);
            
            _btnStart.gameObject.SetActive(true);                                                      
            // Starting from zero scale makes the tween below grow the button from nothing to full
            // size.
            _btnStart.transform.localScale = Vector3.zero;

            yield return new WaitForSeconds(0.2f);

            CocoAudio.PlaySound(CocoAudioID.Button_Click_04);   
            // After the 0.8 second elastic grow, PlayTweenScale hands the button over to its own
            // scale tween.
            LeanTween.scale(_btnStart.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
            {
                _btnStart.PlayTweenScale();
            });
            yield return new WaitForSeconds(0.15f);
        }

        protected override void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName)
        {
            base.OnButtonClickWithButtonName(button, pButtonName);

            switch (button.ButtonKey)
            {
                case "Store":     
					CocoMainController.Instance.ShowMainStorePopup(button.transform.position, CocoStoreID.None);
                    break;

				case "Intro":
					CocoMainController.EnterScene(CocoSceneID.Intro);
					break;

                case "StartGame":
				{
					
					if(roleStateModel.IsIntroFinished)
					{
						CocoMainController.EnterScene(CocoSceneID.Map);
						
						// The flag persists in global data, so returning to the cover scene and
						// starting again does not dispatch the signal a second time.
						if(!CocoGlobalData.m_GamePlayIsStarted)
						{
						CocoGlobalData.m_GamePlayIsStarted = true;
						psdkSessionStartSignal.Dispatch();
						}
					}
					else
					{
						// Until the intro is finished, the start button leads to the intro instead
						// of the map.
						CocoMainController.EnterScene(CocoSceneID.Intro);
					}

						break;
					}
            }
        }

        protected override void OnPopupClose(string key)
        {
            base.OnPopupClose(key);

            if (key == "GameAgeGatePopup") {
                StartCoroutine(StartButtonAnim());
            }
        }
    }
}
