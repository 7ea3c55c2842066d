/*
 * Switches the Cinemachine view between a normal shot and two side shots. Choosing the girl role
 * activates the left camera and any other role the right one. The normal-state signal returns to
 * the normal camera.
 */
using Cinemachine;
using ZenmeNia;
using UnityEngine;
using TabTale;
using strange.extensions.signal.impl;
using UnityEngine.EventSystems;
using CocoDebug;



public class SpaSceneCameraControl : GameView
{
    [SerializeField]
    CinemachineVirtualCamera _normalCamera;

    [SerializeField]
    CinemachineVirtualCamera _leftPos;

    [SerializeField]
    CinemachineVirtualCamera _rightPos;

    [Inject]
    public SelectRoleSignal SelectRoleSignal { get; set; }

    [Inject]
    public NormalStateSignal NormalStateSignal { get; set; }
    protected override void AddListeners()
    {
        base.AddListeners();
        this.SelectRoleSignal.AddListener(OnSelectRole);
        this.NormalStateSignal.AddListener(BackToNormal);
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        this.SelectRoleSignal.RemoveListener(OnSelectRole);
        this.NormalStateSignal.RemoveListener(BackToNormal);
    }

    /// <summary>
    /// Zeroes all three priorities, then gives the target priority 1, so Cinemachine goes live on
    /// that single highest-priority virtual camera.
    /// </summary>
    private void ActionCamera(CinemachineVirtualCamera targetCamera)
    {
        _normalCamera.m_Priority=0;
        _leftPos.m_Priority=0;
        _rightPos.m_Priority=0;

        targetCamera.m_Priority=1;
    }

    private void BackToNormal()
    {
        ActionCamera(_normalCamera);
    }

    private void OnSelectRole(bool isgirl)
    {
        if(isgirl)
        {
            ActionCamera(_leftPos);
        }else
        {
            ActionCamera(_rightPos);
        }
    }

    
}
