/*
 * Lets a horizontal drag that starts on a given collider turn the rotate target around Y. On
 * release it re-enables the target with a speed signed by the last drag direction, unless the
 * pause button is paused. SetRotateCollider must be called before drags arrive, and it hooks the
 * pause button so that toggling it disables or enables the target.
 */
using ZenmeNia;
using UnityEngine;
using TabTale;

namespace Game.Cake
{
	public class CakeRotateControl : GameView
	{
		enum RotateToward
		{
			left,
			right,
		}
		
		
		Collider m_RotateCollider;
		Camera m_UICamera;
		CakeRotateButton m_RotateButton;
		
		[SerializeField]
		CCRotate m_RotateTarget;

		RotateToward m_RotateToward;
		bool m_InRotate;

		[Inject]
		public DragGestureSignal dragGestureSignal{get;set;}

		public Transform RotateRoot
		{
			get { return m_RotateTarget.transform; }
		}

		protected override void Start()
		{
			base.Start();
			m_UICamera = TallenorMainController.UICamera;
		}

		protected override void AddListeners ()
		{
			base.AddListeners ();
			dragGestureSignal.AddListener (OnSceneDrag);
		}

		protected override void RemoveListeners ()
		{
			base.RemoveListeners ();
			dragGestureSignal.RemoveListener (OnSceneDrag);
		}

		public void SetRotateCollider(Collider collider,CakeRotateButton rotateButton)
		{
			m_RotateCollider = collider;
			m_RotateButton = rotateButton;
			
			m_RotateButton.OnClickAction = SetRotateEnable;
		}

		void SetRotateEnable(bool pauseEnable)
		{
			m_RotateTarget.enabled = !pauseEnable;
		}
		
		void OnSceneDrag (DragGesture pDragGesture)
		{
			switch (pDragGesture.Phase)
			{
				case ContinuousGesturePhase.Started:
					if (CCCollider.IsTouchCollider (m_UICamera, m_RotateCollider))
					{
						m_InRotate = true;
						m_RotateTarget.enabled = false;
						// Each pixel of horizontal drag turns 0.3 degrees against its sign: a
						// DeltaMove.x of 10 rotates by -3 degrees.
						m_RotateTarget.transform.Rotate(0,pDragGesture.DeltaMove.x * -0.3f,0);
						// A delta of zero counts as left.
						m_RotateToward = pDragGesture.DeltaMove.x > 0?RotateToward.right :RotateToward.left;
					}
					break;
				case ContinuousGesturePhase.Updated:
					if (!m_InRotate)
						return;
					
					m_RotateTarget.transform.Rotate(0,pDragGesture.DeltaMove.x *-0.3f,0);
					m_RotateToward = pDragGesture.DeltaMove.x > 0?RotateToward.right :RotateToward.left;
					break;
				case ContinuousGesturePhase.Ended:
					if (!m_InRotate)
						return;
					
					m_InRotate = false;
					if(!m_RotateButton.InPause)
					{
						// Left gives 12 and right gives -12, matching the sign the drag itself
						// used.
						m_RotateTarget.speed = m_RotateToward == RotateToward.left?12:-12;
						m_RotateTarget.enabled = true;
					}
					break;
				default:
					break;
			}
		}
	}
}
