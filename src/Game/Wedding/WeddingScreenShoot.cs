/*
 * Runs the automatic photo session for a wedding card. Play creates the save directory. PlayShot
 * then clones the scene camera, and TakePhoto poses the roles and the camera at random animation
 * times m_ShootCount times, capturing each frame and handing the texture to WeddingSceneData.
 * TakeHeadShoot reuses the clone for two portraits on a plain background, one per role; then the
 * camera returns to its default and the clone is destroyed. SetShootSize and the injected scene
 * data must be ready before Play, because TakePhoto reads them.
 */
namespace Game.Wedding
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using ZenmeNia;
	using TabTale;
	using UnityEngine;

	public class WeddingScreenShoot : GameView
	{
		[SerializeField] private WeddingCameraControl m_CameraControl;
		[SerializeField] private WeddingRoleControl m_RoleControl;
		[SerializeField] private Camera m_Camera;
		[SerializeField] private Transform m_CameraPosGirl;
		[SerializeField] private Transform m_CameraPosBoy;

		private List<Vector2> m_ConfigList;

		[Inject]
		public WeddingSceneData m_SceneData { get; set; }

		/// <summary>
		/// Target aspect and shot count for TakePhoto, set together by SetShootSize.
		/// </summary>
		private Vector2 m_ShootSize;
		private int m_ShootCount;

		/// <summary>
		/// Created by CloneCamera and destroyed at the end of Play.
		/// </summary>
		private Camera m_CameraShot = null;
		private WeddingShootSaveData m_SaveData;
		private int m_CardIndex;
		private string m_DirectoryPath;

		public void SetConfigList(List<Vector2> list)
		{
			m_ConfigList = list;
		}

		public void SetShootSize(Vector2 size, int count)
		{
			m_ShootSize = size;
			m_ShootCount = count;
		}

		private CardMakerItem m_CardItem;

		public void SetCardItem(CardMakerItem cardItem)
		{
			m_CardItem = cardItem;
		}

        /// <summary>
        /// Card index 0 is treated as 1. The steps run in sequence because each nested coroutine is
        /// yielded. PlayShot has to come first, since it creates the clone that TakeHeadShoot and
        /// the final Destroy use.
        /// </summary>
        public IEnumerator Play(int cardIndex)
        {
	        if (cardIndex == 0)
	        {
		        cardIndex = 1;
	        }

	        m_CardIndex = cardIndex;
	        m_SaveData = new WeddingShootSaveData();
	        m_DirectoryPath = System.IO.Path.Combine(Application.persistentDataPath, "wedding");

	        if (!System.IO.Directory.Exists(m_DirectoryPath))
	        {
		        System.IO.Directory.CreateDirectory(m_DirectoryPath);
	        }

	        yield return PlayShot();

	        yield return TakeHeadShoot();

	        m_CameraControl.MoveDefault();

	        Destroy(m_CameraShot.gameObject);
        }

        /// <summary>
        /// Relies on Play having created m_SaveData, because it writes the time there. The optional
        /// callback runs after the save data is published as m_SceneData.shootData.
        /// </summary>
        public IEnumerator PlayShot(Action end = null)
        {
	        yield return new WaitForEndOfFrame();
	        CloneCamera();

	        m_SaveData.time = DateTime.Now;

	        yield return TakePhoto();
	        m_SceneData.shootData = m_SaveData;
	        if (end != null)
	        {
				end.Invoke();
	        }
        }

        /// <summary>
        /// For each shot it samples a random dance step at a random time between 0.2 and 0.8, then
        /// stops the camera and samples a random camera animation on the clone. It waits a frame,
        /// updates the camera position and waits 0.01 s before capturing. The textures go to
        /// m_SceneData and are not destroyed here.
        /// </summary>
        private IEnumerator TakePhoto()
        {
	        var cameraData = new WeddingCameraConfigData(m_SceneData.stepType);
	        var count = m_ShootCount;
	        for (var i = 0; i < count; i++)
	        {
		        var stepData = GetRandomStepData();
		        var cameraIndex = cameraData.RandomIndex;
		        var randomTime = cameraData.GetRandomTime(cameraIndex);
		        var roleTime = UnityEngine.Random.Range(0.2f, 0.8f);

		        m_RoleControl.Sample(stepData, roleTime);
		       
		       
		        m_CameraControl.Stop();
		        m_CameraControl.Sample(cameraData.GetAnimationName(cameraIndex), randomTime, m_CameraShot);

		        yield return new WaitForEndOfFrame();
		        m_CameraControl.CameraAnimation.UpdatePosition();
		        yield return new WaitForSeconds(0.01f);
		        var texture = CardMakerShoot.GetScreenShotBySize(m_CameraShot, m_ShootSize);
				m_SceneData.AddShootTexture(texture);
				
		        yield return new WaitForEndOfFrame();
	        }
	        m_CameraControl.Stop();
        }

        private ContestStepData GetRandomStepData()
        {
	        return m_SceneData.danceStepList.GetRandomItem();
        }

		public void CloneCamera()
		{
			// The clone gets the same parent as the original camera, so its animated position uses
			// the same space.
			m_CameraShot = (Camera)Instantiate(m_Camera, m_Camera.transform.parent);
			m_CameraShot.depth = 0;
		}

		/// <summary>
		/// Unlike the size-based variant, this keeps full resolution, scaled only by shootScale.
		/// Wider than 4:3 keeps the full width and trims the height; otherwise it keeps the full
		/// height and trims the width. Example: 1920x1080 with widthScale 0.5 reads a centered
		/// 540x1080 strip at x 690.
		/// </summary>
		public static Texture2D GetScreenShotByWidthScale(Camera pCamera, float widthScale, float shootScale = 1)
		{
			float height = Screen.height;
			float width = Screen.width;

			var paddingX = 0f;
			var paddingY = 0f;

			if (widthScale > 1.3333333f)
			{
				height = 1.3333333f * height / widthScale;
				paddingY = (Screen.height - height) / 2;
			}
			else
			{
				width = widthScale * height;
				paddingX = (Screen.width - width) / 2;
			}
			Debug.LogError("[*********]screen height = "+ height);
			Rect rectReadPicture = new Rect(paddingX * shootScale, paddingY * shootScale, width * shootScale, height * shootScale);

			RenderTexture render = new RenderTexture((int)(Screen.width * shootScale), (int)(Screen.height * shootScale), 24);

			pCamera.targetTexture = render;

			pCamera.Render();

			RenderTexture.active = render;

			Texture2D screenShot = new Texture2D((int)rectReadPicture.width, (int)rectReadPicture.height, TextureFormat.RGB24, false);

			screenShot.ReadPixels(rectReadPicture, 0, 0);
			pCamera.targetTexture = null;
			RenderTexture.active = null;
			render.Release();
			Destroy(render);

			screenShot.Apply();
			render = null;
			


			return screenShot;
		}

		/// <summary>
		/// Sets the far plane to 2 and a solid background color, then poses each role at the origin
		/// with its picture clip sampled at time 0. It moves the camera to that role's anchor and
		/// captures. Each role is hidden afterwards, so both end inactive, and the results stay in
		/// m_GirlTexture and m_BoyTexture until ClearAssets.
		/// </summary>
		private IEnumerator TakeHeadShoot()
		{
			float widthScale = 0.82251084f;
			m_CameraShot.far = 2f;
			m_CameraShot.clearFlags = CameraClearFlags.Color;
			m_CameraShot.backgroundColor = new Color32(254, 217, 223, 255);
			m_RoleControl.Boy.gameObject.SetActive(false);

			m_CameraControl.Stop();

			{
				var animationData = new CCAnimationData("picture", string.Empty, WrapMode.ClampForever, 0,
					"player01@picture");
				m_RoleControl.Girl.gameObject.SetActive(true);
				m_RoleControl.Girl.transform.position = Vector3.zero;
				var characterAnimation = m_RoleControl.Girl.Animation;
				characterAnimation.AddOverrideClip(animationData);
				characterAnimation.animator.Sample(0, "play", true);

				// Waiting for the end of the frame lets the sampled pose apply before the camera
				// moves and captures.
				yield return new WaitForEndOfFrame();
			}

			m_CameraShot.transform.SetPositionAndRotation(m_CameraPosGirl.position, m_CameraPosGirl.rotation);
			m_GirlTexture = GetScreenShotByWidthScale(m_CameraShot, widthScale);
			yield return new WaitForEndOfFrame();
			m_RoleControl.Girl.gameObject.SetActive(false);
			{
				var animationData = new CCAnimationData("picture", string.Empty, WrapMode.ClampForever, 0, "player02@picture");
				m_RoleControl.Boy.gameObject.SetActive(true);
				m_RoleControl.Boy.transform.position = Vector3.zero;
				var characterAnimation = m_RoleControl.Boy.Animation;
				characterAnimation.AddOverrideClip(animationData);
				characterAnimation.animator.Sample(0, "play", true);
				yield return new WaitForEndOfFrame();
			}
			m_CameraShot.transform.SetPositionAndRotation(m_CameraPosBoy.position, m_CameraPosBoy.rotation);
			m_BoyTexture = GetScreenShotByWidthScale(m_CameraShot, widthScale);
			yield return new WaitForEndOfFrame();
			m_RoleControl.Boy.gameObject.SetActive(false);

			yield break;
		}

		/// <summary>
		/// Adds the file name to m_SaveData and destroys the texture it is given.
		/// </summary>
		private void SaveAndDetroyTexture(string filePath, Texture2D texture)
		{
			var path = System.IO.Path.Combine(m_DirectoryPath, filePath);
			var bytes = texture.EncodeToPNG();
			m_SaveData.AddShootPath(filePath);
			
			Destroy(texture);

		}

		[HideInInspector] public Texture2D m_GirlTexture;
		[HideInInspector] public Texture2D m_BoyTexture;

		/// <summary>
		/// Fields are set to null after being destroyed, so a repeated call does nothing.
		/// </summary>
		public void ClearAssets()
		{
			if (m_BoyTexture != null)
			{
				Destroy(m_BoyTexture);
				m_BoyTexture = null;
			}

			if (m_GirlTexture != null)
			{
				Destroy(m_GirlTexture);
				m_GirlTexture = null;
			}
		}
	}
}
