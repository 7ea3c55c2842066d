/*
 * Holds the 3D cake scene: its camera, its rotate control and the current cake model, which
 * LoadCake rebuilds under the rotate root from CakeData.
 */
using ZenmeNia;
using UnityEngine;
namespace Game.Cake
{
	public class WeddingCakeView : MonoBehaviour
	{
		[SerializeField]
		private Camera m_Camera;

		[SerializeField]
		private GameObject m_CameraLookTarget;

		[SerializeField]
		private CakeRotateControl m_RotateControl;

		private WeddingCakeControl m_CakeControl;

		public Camera Camere
		{
			get
			{
				return this.m_Camera;
			}
		}

		public CakeRotateControl RotateControl
		{
			get
			{
				return this.m_RotateControl;
			}
		}

		public WeddingCakeControl Cake
		{
			get
			{
				return this.m_CakeControl;
			}
		}

        public static WeddingCakeView Create() 
		{
			WeddingCakeView weddingCakeView = CocoLoad.Instantiate<WeddingCakeView>("cakemake_3D", null, CocoLoad.TransStayOption.Local);
            return weddingCakeView;
		}

		public void LoadCake(CakeData cakeData)
		{
			// Clears and destroys the previous cake control before creating the new one under the
			// same root.
			if (this.m_CakeControl != null)
			{
                this.m_CakeControl.Clear();
                Destroy(this.m_CakeControl.gameObject);
			}
			m_CakeControl = WeddingCakeControl.Create(cakeData, m_RotateControl.RotateRoot);
			CakeStageControl componentInChildren = this.m_RotateControl.RotateRoot.GetComponentInChildren<CakeStageControl>();
			// The stage is the first value of the shape array for the chosen shape index.
			int stage = CakeConfigData.GetShapeArray(cakeData.GetIndex(CakeCategory.Shape))[0];

			componentInChildren.SetStage(stage);
		}
	}
}
