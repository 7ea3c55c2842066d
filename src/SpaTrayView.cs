/*
 * Slides a tray with LeanTween. Show jumps to the start position and moves to the target, and Hide
 * moves to the end position. Positions are stored in the render canvas's local space and converted
 * to the parent's local space before each move.
 */
using UnityEngine;
using System.Collections;
using System;
using CocoDebug;
public class SpaTrayView : MonoBehaviour {

    [SerializeField]
    Vector3 m_StartPos;
    [SerializeField]
    Vector3 m_EndPos;
    [SerializeField]
    Vector3 m_TartetPos;

    [SerializeField]
    Transform[] m_IconPosTranses;
    Canvas rendreCanvas;
    int m_MoveId;
    public void Show(Action endAction=null)
    {
        if (!rendreCanvas)
        {
            rendreCanvas = this.GetComponentInParent<Canvas>();
        }
        transform.localPosition = GetRealPos( m_StartPos);
        StartCoroutine( MoveTo(GetRealPos( m_TartetPos), endAction));
    }

    public void Hide(Action endAction =null)
    {
        if (!rendreCanvas)
        {
            rendreCanvas = this.GetComponentInParent<Canvas>();
        }
        StartCoroutine( MoveTo(GetRealPos( m_EndPos), endAction));
    }

    IEnumerator MoveTo(Vector3 pos,Action endAction)
    {
        // The running tween is cancelled and the move id incremented, so an older coroutine sees a
        // mismatched id and skips its callback.
        LeanTween.cancel(gameObject);
        var moveId = ++m_MoveId;

        // Duration is 0.5 s per 768 units of distance, so a 384-unit move takes 0.25 s.
        var moveTime =0.5f* Vector3.Distance(transform.localPosition, pos) / 768;

        LeanTween.moveLocal(gameObject, pos,moveTime).setEase(LeanTweenType.easeOutQuad);

        yield return new WaitForSeconds(moveTime);

        if (null != endAction && moveId == m_MoveId)
        {
            endAction();
        }
    }

    /// <summary>
    /// An index outside the array returns null.
    /// </summary>
    public Transform GetIconPosTrans(int index)
    {
        if (index>=0&&index<m_IconPosTranses.Length)
        {
            return m_IconPosTranses[index];
        }

        return null;
    }

    Vector3 GetRealPos(Vector3 pos)
    {
        var realPos = rendreCanvas.transform.TransformPoint(pos);
        realPos = transform.parent.InverseTransformPoint(realPos);
        return realPos;
    }
}
