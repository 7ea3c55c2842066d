/*
 * Drives the scene's main camera from an animated prefab. CreateCameraAnim keeps at most one
 * instance in a static field: it destroys any previous one, loads the prefab and calls Play. Play
 * caches child 0 as the position target and child 1 as the look target, then starts the Animation.
 * While that animation plays, each LateUpdate or FixedUpdate, depending on the serialized mode,
 * copies the target position to the static mainCamera and turns it toward the look target.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameCameraAniControl : MonoBehaviour
    {
        /// <summary>
        /// Child 0 of the prefab; the camera is placed at its position.
        /// </summary>
        private Transform m_MoveTrans;
        /// <summary>
        /// Child 1 of the prefab; the camera is aimed at its position.
        /// </summary>
        private Transform m_LookTrans;
        [SerializeField] private CameraUpdateMode _mode;
        private Animation ani;

        public float Length
        {
            // Read from the attached Animation's clip on each access.
            get { return GetComponent<Animation>().clip.length; }
        }

        private void Play()
        {
            m_MoveTrans = transform.GetChild(0);
            m_LookTrans = transform.GetChild(1);
            ani = GetComponent<Animation>();
            ani.Play();
        }


        public bool IsPlaying
        {
            get
            {
                if (ani == null)
                {
                    // False before Play has run.
                    return false;
                }

                return ani.isPlaying;
            }
        }
        
        /// <summary>
        /// Set from outside; while it is null, PreUpdate does nothing.
        /// </summary>
        public static Camera mainCamera;
        /// <summary>
        /// The single live instance; creating a new one or calling ClearCameraAnim destroys it.
        /// </summary>
        private static GameCameraAniControl cameraControl;
        

        public static GameCameraAniControl CreateCameraAnim(string path, Transform parent)
        {
            if (cameraControl != null)
            {
                GameObject.Destroy(cameraControl.gameObject);
                cameraControl = null;
            }
            
            cameraControl = TallenorLoad.InstantiateOrCreate<GameCameraAniControl>(path, parent);
            // Play runs at once, so ani and both targets are set before any update reads them.
            cameraControl.Play();
            return cameraControl;
        }

        public static void ClearCameraAnim()
        {
            if (cameraControl != null)
            {
                GameObject.Destroy(cameraControl.gameObject);
                cameraControl = null;
            }
        }

        void LateUpdate()
        {
            // Normal mode follows the animation after it has been applied this frame.
            if (_mode == CameraUpdateMode.Normal)
            {
                PreUpdate();
            }
        }
        
        void FixedUpdate()
        {
            // AnimatePhysics mode updates on the physics step instead.
            if (_mode == CameraUpdateMode.AnimatePhysics)
            {
                PreUpdate();
            }
        }

        private void PreUpdate()
        {
            if (mainCamera == null)
            {
                return;
            }
            
            // When the animation stops, the camera stays where it was last placed.
            if (ani.isPlaying)
            {
                mainCamera.transform.position = m_MoveTrans.position;            
                mainCamera.transform.LookAt(m_LookTrans.position);
            }
        }
    }
}
