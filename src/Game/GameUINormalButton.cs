/*
 * A button whose click runs the base click handling first, then fires the Inspector-assigned
 * targetEvent only when handleEvents is on.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
    public class GameUINormalButton : CocoUINormalButton
    {
        [SerializeField]
        public bool handleEvents;
        [SerializeField]
        public UnityEvent targetEvent;

        protected override void OnClick()
        {
            base.OnClick();
            if(handleEvents)
                targetEvent.Invoke();
        }
    }
}
