/*
 * A UI drag button that applies concealer. While it is dragged, the icon's position is raycast
 * onto the head collider and painted on the main paint kit, with particles playing while over the
 * face. Hits near the concealer target UVs mark them finished. When all are marked, Concealer
 * textures are erased, a face effect plays, and releasing the drag dispatches the next signal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class SpaConcealerButton : SpaDragButton
{
	[SerializeField] GameObject m_Shadow;
	[SerializeField] public Texture2D brushMask;
	[SerializeField] public Texture2D canvasMask;
	[SerializeField] private ParticleSystem m_Particle;
	[SerializeField] SpaCategory m_category;

	MeshCollider m_TargetCollider;
	ZenmeNia.CocoMakeupPaintKit m_MainMakeupKit;
	bool m_Finished = false;
	protected override void Start()
	{
		base.Start();
		m_TargetCollider = SpaData.CharacterControl.HeadCollider;
		// Clears the finished marks for the current role so progress starts fresh.
		SpaData.Instance.ConcealerPosition(SpaData.Instance.CurRoleIsGirl).Clear();
		m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
	}


	protected override void OnCCDragStart(PointerEventData eventData)
	{
		if (!isCanDrag)
		{
			return;
		}
		base.OnCCDragStart(eventData);
		if (m_Shadow != null)
		{
			m_Shadow.SetActive(false);
		}
		ZenmeNia.CocoAudio.PlayOnTarget(gameObject, "sound_effect/spa_09_concealer", true);
		SpaData.CharacterControl.FaceToCamera();
		SpaData.CharacterControl.SetEyeOpenEnable(false);
		// Clears the global drag flag to block other drags until OnCCDragEnd restores it.
		SpaData.Instance.canDrag = false;

		SpaData.CharacterControl.InitConcealer();
	}

	protected override void OnCCDragMove(PointerEventData eventData)
	{
		if (!isCanDrag)
		{
			return;
		}
		base.OnCCDragMove(eventData);

		if (!m_Finished)
		{
			Paint();
		}

	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		if (!isCanDrag)
		{
			return;
		}

		base.OnCCDragEnd(eventData);

		if (m_Shadow != null)
		{
			m_Shadow.SetActive(true);
		}
		if (m_Finished)
		{
			m_NextSingal.Dispatch(m_category);
		}
		isCanDrag = true;
		if (m_Particle.isPlaying)
		{
			m_Particle.Stop();
		}

		ZenmeNia.CocoAudio.StopOnTarget(gameObject);
		SpaData.CharacterControl.SetEyeOpenEnable(true);
		SpaData.Instance.canDrag = true;
	}

	private void Paint()
	{
		var ray = CCTool.GetUIToScreenPos(m_Icon.transform.position);
		var hit = CCCollider.GetColliderHit(m_TargetCollider, ray);
		if (hit.collider != null)
		{
			m_MainMakeupKit.Paint(hit.textureCoord);
			CheckHitOverPos(hit.textureCoord);
			if (!m_Particle.isPlaying)
			{
				m_Particle.Play();
			}
		}
		else
		{
			m_MainMakeupKit.PaintEnd();
			m_Particle.Stop();
		}
	}

	private void CheckHitOverPos(Vector2 pTargetPos)
	{

		var itemData = SpaData.Instance.ConcealerPosition(SpaData.Instance.CurRoleIsGirl);

		// isFinished is read before AddFinished, so the completion effects fire only on the
		// transition to complete.
		bool isFinished = itemData.IsAllFinished();
		if (isFinished)
		{
			return;
		}

		List<Vector2> posList = itemData.m_PosData;
		for (int i = 0; i < posList.Count; i++)
		{
			// Match radius is about 0.063 UV, since 0.063 squared is about 0.004; only the first
			// matching point counts per hit.
			if (Vector2.SqrMagnitude(posList[i] - pTargetPos) < 0.004f)
			{
				itemData.AddFinished(i);
				if (!isFinished && itemData.IsAllFinished())
				{
					m_Finished = true;
					SpaData.CharacterControl.EraseTextures(SpaCategory.Concealer);
					SpaData.CharacterControl.PlayFaceEffect();
				}

				break;
			}
		}

	}
}
