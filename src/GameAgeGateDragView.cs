/*
 * Turns Unity pointer click and drag callbacks into strange signals for listeners to subscribe to.
 * Starting a drag sets a flag, and a click that arrives while the flag is set is swallowed instead
 * of dispatched. enableClick can also mute clicks. All listeners are cleared on unregister, so
 * subscribers must add them again after a new register.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.signal.impl;
using TabTale;

public class GameAgeGateDragView:GameView,IPointerClickHandler,IBeginDragHandler,IDragHandler,IEndDragHandler {
	
	public int targetAge;
    private bool haveDraged = false;
	public bool enableClick = true;

    public Signal<GameObject> onClickSignal = new Signal<GameObject>();
    public Signal<PointerEventData> onBeginDragSignal = new Signal<PointerEventData>();
    public Signal<PointerEventData> onDragSignal = new Signal<PointerEventData>();
    public Signal<PointerEventData> onEndDragSignal = new Signal<PointerEventData>();

    protected override void OnRegister()
    {
        base.OnRegister();
    }
    protected override void OnUnRegister()
    {
        onClickSignal.RemoveAllListeners();
        onBeginDragSignal.RemoveAllListeners();
        onDragSignal.RemoveAllListeners();
        onEndDragSignal.RemoveAllListeners();

        base.OnUnRegister();
    }
	public void OnPointerClick(PointerEventData eventData)
	{
		// A click seen while the drag flag is set only clears the flag and dispatches nothing.
		if(haveDraged)
		{
			haveDraged = false;
			return;
		}

        // Clicks are muted here, but drag signals keep dispatching.
        if (!enableClick)
            return;

        onClickSignal.Dispatch(gameObject);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		haveDraged = true;
        onBeginDragSignal.Dispatch(eventData);
	}
	
	public void OnDrag(PointerEventData eventData)
	{
        onDragSignal.Dispatch(eventData);
    }
	public void OnEndDrag(PointerEventData eventData)
	{
		// Any click that ends this drag has already been raised by now.
		haveDraged = false;
        onEndDragSignal.Dispatch(eventData);
    }
}
