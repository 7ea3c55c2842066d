/*
 * Captures a camera's view as a Texture2D whose aspect matches a requested slot size.
 * GetScreenShotBySize renders into a temporary RenderTexture, scaled down so that the crop height
 * stays within a device-dependent limit, and reads a centered rectangle back. The instance wraps
 * this for a stored camera, which falls back to Camera.main at Start when none is assigned.
 */
namespace Game.Wedding
{
    using ZenmeNia;
    using TabTale;
    using UnityEngine;
    using UnityEngine.UI;
   
    public class CardMakerShoot : GameView
    {
        [SerializeField] private Camera m_CameraShot;
		

        private bool m_Inited;

		protected override void Start()
		{
			base.Start();
			if (m_CameraShot == null)
			{
				m_CameraShot = Camera.main;
			}
		}

        public void SetCamera(Camera camera)
        {
	        m_CameraShot = camera;
        }

        public Camera CameraShoot
        {
	        get { return m_CameraShot; }
        }

        public Texture2D TakeShoot(Vector2 size)
		{
			return GetScreenShotBySize(m_CameraShot, size);

		}
		
		public static Texture2D GetScreenShotBySize(Camera pCamera, Vector2 size)
		{
			float height = Screen.height;
			float width = Screen.width;

			var paddingX = 0f;
			var paddingY = 0f;


			// Example: a 300x200 slot on a 1920x1080 screen gives a ratio of 1.5, above 4:3.
			// Height becomes 960 and width 1440, with padding of 240 and 60.
			var imageScale = size.x / size.y;
#region 4/3
			if (imageScale > 1.3333333f)
			{
				height = 1.3333333f * height / imageScale;
				width = height * size.x / size.y;
				paddingX = (Screen.width - width) / 2;
				paddingY = (Screen.height - height) / 2;
			}
			else
			{
				width = imageScale * height;
				height = width * size.y / size.x;
				paddingX = (Screen.width - width) / 2;
				paddingY = (Screen.height - height) / 2;
			}
			#endregion
			var highMaxHeight = 600f;
			if (CCTool.IsLowDevice())
			{
				highMaxHeight = 400f;
			}

			// With the 960 height above 600, the scale is 0.625. This reads a 900x600 rectangle at
			// (150,37) from a 1200x675 render.
			var scaleByHeight = 1f;
			if (height > highMaxHeight)
			{
				scaleByHeight = highMaxHeight / height;
			}

			Rect rectReadPicture = new Rect((int) (paddingX * scaleByHeight),
				(int) (paddingY * scaleByHeight),
				(int) (width * scaleByHeight),
				(int) (height * scaleByHeight));

			var maxWidth = (int) (Screen.width * scaleByHeight);
			var maxHeight = (int) (Screen.height * scaleByHeight);

			if(rectReadPicture.height > maxHeight)
			{
				rectReadPicture.height = maxHeight;
			}

			if(rectReadPicture.width > maxWidth)
			{
				rectReadPicture.width = maxWidth;
			}

			// The render target is sized to the scaled screen so that the scaled crop coordinates
			// fall inside it.
			RenderTexture render = new RenderTexture(maxWidth,
				maxHeight, 24);

            pCamera.targetTexture = render;

            pCamera.Render();

            RenderTexture.active = render;

            Texture2D screenShot = new Texture2D((int) rectReadPicture.width,
                (int) rectReadPicture.height, TextureFormat.RGB24, false);

            screenShot.ReadPixels(rectReadPicture, 0, 0);
            // The camera target and the active texture are reset so that later rendering goes to
            // the screen again.
            pCamera.targetTexture = null;
            RenderTexture.active = null;
            render.Release();
            Destroy(render);

            screenShot.Apply();
            render = null;


			// The caller owns the returned texture and has to destroy it.
			return screenShot;
		}
	}
	
}
