/*
 * Keeps this object drifting in a slow repeating loop, and on request interrupts the loop to glide
 * it to a preset local position and rotation before the loop resumes. Start launches the loop.
 * MoveIn stops whatever coroutine m_MoveCoroutine holds and starts MoveInAction. Once the glide
 * time has passed, MoveInAction restarts the loop itself, so the field always holds the one
 * coroutine currently driving the camera.
 */
using System.Collections;
using UnityEngine;
using TabTale;

public class CSCameraControl : GameView
{
    /// <summary>
    /// Targets indexed by MoveIn's index; this array and m_CameraAngel both need an entry for every
    /// index passed in.
    /// </summary>
    [SerializeField]
    private Vector3[] m_CameraPos;
    [SerializeField]
    private Vector3[] m_CameraAngel;
    private Coroutine m_MoveCoroutine;
    /// <summary>
    /// Drift amplitude. MoveInAction overwrites it with 0.5 or 0.2, so the serialized value only
    /// lasts until the first MoveIn.
    /// </summary>
    [SerializeField]
    private float movescale = 0.3f;

    protected override void Start()
    {
        base.Start();
        m_MoveCoroutine = StartCoroutine(showCameraAni());
    }

    /// <summary>
    /// 上下移动
    /// </summary>
    private IEnumerator showCameraAni()
    {
        // Six 3-second steps whose offsets cancel out: with movescale 0.3, X runs +0.3, -0.3,
        // -0.3, +0.3, +0.3, -0.3, and Y and Z likewise sum to zero, so each cycle ends where it
        // began.
        while (true)
        {
            LeanTween.moveX(gameObject, transform.position.x + movescale, 3);
            LeanTween.moveZ(gameObject, transform.position.z + 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);
            LeanTween.moveX(gameObject, transform.position.x - movescale, 3);
            LeanTween.moveY(gameObject, transform.position.y + movescale, 3);
            LeanTween.moveZ(gameObject, transform.position.z - 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);
            LeanTween.moveX(gameObject, transform.position.x - movescale, 3);
            LeanTween.moveY(gameObject, transform.position.y - movescale, 3);
            LeanTween.moveZ(gameObject, transform.position.z - 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);
            LeanTween.moveX(gameObject, transform.position.x + movescale, 3);
            LeanTween.moveY(gameObject, transform.position.y - movescale, 3);
            LeanTween.moveZ(gameObject, transform.position.z + 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);
            LeanTween.moveX(gameObject, transform.position.x + movescale, 3);
            LeanTween.moveY(gameObject, transform.position.y + movescale, 3);
            LeanTween.moveZ(gameObject, transform.position.z + 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);
            LeanTween.moveX(gameObject, transform.position.x - movescale, 3);
            LeanTween.moveZ(gameObject, transform.position.z - 0.5f * movescale, 3);
            yield return new WaitForSeconds(3);
        }
    }

    public void MoveIn(int index)
    {
        if (m_MoveCoroutine != null)
        {
            StopCoroutine(m_MoveCoroutine);
            m_MoveCoroutine = null;
        }
        m_MoveCoroutine = StartCoroutine(MoveInAction(index));
    }

    private IEnumerator MoveInAction(int index)
    {
        if (index == 0)
        {
            movescale = 0.5f;
        }
        else
        {
            movescale = 0.2f;
        }
        float time = 0.8f;
        // Index 1 glides for 1.2 s and every other index for 0.8 s; the wait below uses the same
        // time before the drift restarts.
        if(index == 1)
        {
            time += 0.4f;
        }
        CCAction.Stop(gameObject);
        CCAction.MoveLocal(gameObject, m_CameraPos[index], time, LeanTweenType.easeInOutSine);
        CCAction.RotateTo(gameObject, m_CameraAngel[index], time, LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(time);
        m_MoveCoroutine = StartCoroutine(showCameraAni());
    }
}
