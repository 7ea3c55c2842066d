/*
 * Gives read-only access to two child objects set in the inspector: a tip root and a debug root.
 */
using UnityEngine;

public class TaskCanvas : MonoBehaviour
{
    [SerializeField]
    private GameObject _tipRoot;
    [SerializeField]
    private GameObject _debugRoot;

    public GameObject TipRoot
    {
        get
        {
            return _tipRoot;
        }
    }

    public GameObject DebugRoot
    {
        get
        {
            return _debugRoot;
        }
    }
}
