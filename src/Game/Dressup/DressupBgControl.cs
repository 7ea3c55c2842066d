/*
 * Slides the layered dressup background sideways when a role is clicked, shifting the scene toward
 * that gender's side. It listens to GameDressupOnRoleClickSignal while its listeners are active.
 * Each click starts a coroutine that waits briefly, then tweens the front, middle and back layers'
 * local x to serialized anchor positions over _time seconds.
 */
using System.Collections;
using UnityEngine;


namespace Game.Dressup
{
    public class DressupBgControl : TabTale.GameView
    {
        [Inject]
        public GameDressupOnRoleClickSignal OnRoleClickSignal { get; set; }

        [SerializeField] private GameObject _bgFrontLeft;
        [SerializeField] private GameObject _bgFrontRight;
        [SerializeField] private GameObject _bgMiddleWall;
        [SerializeField] private GameObject _bgFloor;
        [SerializeField] private GameObject _bgBackWall;

        /// <summary>
        /// Only localPosition.x of each anchor is read, and it is applied as the layer's local x,
        /// so an anchor's value is taken in the layer's parent space.
        /// </summary>
        [SerializeField] private Transform _anchorLeft;
        [SerializeField] private Transform _anchorLeft_Hide;

        [SerializeField] private Transform _anchorRight;
        [SerializeField] private Transform _anchorRight_Hide;

        [SerializeField] private Transform _anchorMiddle_Right;
        [SerializeField] private Transform _anchorMiddle_Left;

        [SerializeField] private Transform _anchorBack_Right;
        [SerializeField] private Transform _anchorBack_Left;

        /// <summary>
        /// Duration in seconds of every background tween; the fixed 0.3 second start delay is
        /// separate from it.
        /// </summary>
        [SerializeField] private float _time = 0.5f;



        protected override void AddListeners()
        {
            base.AddListeners();
            OnRoleClickSignal.AddListener(OnRoleClick);
        }

        /// <summary>
        /// Removes the handler before the base teardown, the reverse of AddListeners, so clicks
        /// stop arriving once the view detaches.
        /// </summary>
        protected override void RemoveListeners()
        {
            OnRoleClickSignal.RemoveListener(OnRoleClick);
            base.RemoveListeners();
        }


        public void OnRoleClick(RoleGender gender)
        {
            // Every click starts a new coroutine and earlier ones are not stopped, so rapid clicks
            // can start tweens on the same layers more than once.
            StartCoroutine(MoveBg(gender));
        }

        IEnumerator MoveBg(RoleGender gender)
        {
            yield return new WaitForSeconds(0.3f);

            switch (gender)
            {
                // None leaves every layer where it is.
                case RoleGender.None:
                    break;
                case RoleGender.Female:

                    // Female and Male mirror each other: one front panel goes to its _Hide anchor
                    // and the other to its regular anchor, while the middle and back walls go to
                    // the anchors on the matching side.
                    LeanTween.moveLocalX(_bgFrontLeft, _anchorLeft_Hide.localPosition.x, _time);
                    LeanTween.moveLocalX(_bgFrontRight, _anchorRight.localPosition.x, _time);


                    LeanTween.moveLocalX(_bgMiddleWall, _anchorMiddle_Left.localPosition.x, _time);
                    LeanTween.moveLocalX(_bgBackWall, _anchorBack_Left.localPosition.x, _time);
                    break;
                case RoleGender.Male:

                    LeanTween.moveLocalX(_bgFrontLeft, _anchorLeft.localPosition.x, _time);
                    LeanTween.moveLocalX(_bgFrontRight, _anchorRight_Hide.localPosition.x, _time);


                    LeanTween.moveLocalX(_bgMiddleWall, _anchorMiddle_Right.localPosition.x, _time);
                    LeanTween.moveLocalX(_bgBackWall, _anchorBack_Right.localPosition.x, _time);
                    break;
                default:
                    break;
            }
        }


    }
}
