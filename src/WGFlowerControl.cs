/*
 * Loads a numbered bouquet under the flower animator and throws it along a curved path. LoadFlower
 * instantiates the bouquet and starts the standby state. Init puts the bouquet at the animator's
 * origin with zero rotation. SetEnd places the move root on a hand and parents it there. PlayThrow
 * reparents the bouquet under m_MoveParent and tweens it over one second to that object's
 * position, with its local rotation easing to zero.
 */
using System;
using ZenmeNia;

using UnityEngine;

public class WGFlowerControl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_MoveRoot;
	
	[SerializeField]
	private GameObject m_MoveParent;

	[SerializeField]
	private Animator m_FlowerAnimator;

	[SerializeField]
	private GameObject m_FlowerItem;
	
	private static Action cea;

	public Animator FlowerAnimator
	{
		get
		{
			return m_FlowerAnimator;
		}
	}

	public void LoadFlower(int index)
	{
		if (index == 0)
		{
			index = 1;
		}
		
		// Index 0 becomes 1, and D3 pads to three digits, so 7 loads flower/bouquets_007.
		string loadPath = string.Format("flower/bouquets_{0:D3}",index);
		
		m_FlowerItem = CocoLoad.Instantiate(loadPath, m_FlowerAnimator.transform, CocoLoad.TransStayOption.Non);
		
		m_FlowerAnimator.Play("standby");
	}

	public void Init()
	{
		m_FlowerItem.transform.parent = m_FlowerAnimator.transform;
		
		m_FlowerItem.transform.localPosition = Vector3.zero;
		
		m_FlowerItem.transform.localEulerAngles = Vector3.zero;
	}
	
	[SerializeField]
	private float height = 0.3f;

	public float PlayThrow(Transform end)
	{
		m_MoveRoot.transform.SetPositionAndRotation(end.position,end.rotation);

		m_FlowerItem.transform.parent = m_MoveParent.transform;

		var startPoint = m_FlowerItem.transform.position;
		var endPoint = m_MoveParent.transform.position;
		// Control points one third and two thirds along the straight line, each raised by height,
		// bend the path into an arc.
		var point1 = startPoint + (endPoint - startPoint) * 0.33f + new Vector3(0, height, 0);
		var point2 = startPoint + (endPoint - startPoint) * 0.67f + new Vector3(0, height, 0);

		var path = new LTBezierPath(new[] {startPoint, point1, point2, endPoint});
		
		LeanTween.move(m_FlowerItem, path, 1f).setEaseOutSine();

		LeanTween.rotateLocal(m_FlowerItem, Vector3.zero, 1f).setEaseOutSine().setOnComplete(()=> 
		{
		    Debug.LogError("PlayThrow end");
		});
		
		// The return value is fixed at 1, the same as the tween length.
		return 1;
	}

	public void SetEnd(Transform hand)
	{
		m_MoveRoot.transform.SetPositionAndRotation(hand.position,hand.rotation);
		m_MoveRoot.transform.parent = hand;
	}

	/// <summary>
	/// m_MoveRoot is destroyed along with this object even when SetEnd has parented it under a
	/// hand.
	/// </summary>
	protected void OnDestroy()
	{
		if (m_MoveRoot != null)
		{
			Destroy(m_MoveRoot);
			m_MoveRoot = null;
		}
	}
}
