/*
 * Polls the left mouse button and pointer position once per frame and turns them into touch events
 * sent through JEventHandler: down, drag, up and click. The frame's pointer position, movement and
 * press position live on one component. The static properties read that state through Instance, so
 * a component must have run Awake before any of them is used.
 */
namespace Zensator
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public class JInputSystem : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake by the last component to wake; every static property dereferences it.
        /// </summary>
        public static JInputSystem Instance;
        Vector3 _mousePosition;        // screen position
        Vector3 _mouseMovement;
        Vector3 _mouseDownPosition;
        Vector3 _prevMouseDownPosition;


        public static Vector3 MousePosition { get { return Instance._mousePosition; } }
        public static Vector3 MouseMovement { get { return Instance._mouseMovement; } }
        public static bool IsActive { get { return Instance.gameObject.activeSelf && Instance.enabled; } }
        public static bool IsMouseMoved { get { return MouseMovement.magnitude != 0; } }
        public static bool IsPointerOverUI { get { return IsPointerOverUIObject(Instance._mousePosition); } }
        public static float MouseScroll
        {
            get
            {
                if (!IsActive)
                    return 0;
                return Input.mouseScrollDelta.y;
            }
        }
        public static bool MouseDragging
        {
            // Distance in pixels from the press position. A press at (100,100) with the pointer
            // now at (112,116) is exactly 20 away, which does not count as dragging.
            get { return (Instance._mousePosition - Instance._mouseDownPosition).magnitude > 20f; }
        }

        public void Awake()
        {
            Instance = this;
        }


        public void Update()
        {
            _mousePosition = Input.mousePosition;
            checkTouchEvents();
        }


        void checkTouchEvents()
        {
            // check invalid raw position; a release outside still counts as one
            if ((_mousePosition.x < 0 || _mousePosition.y < 0 ||
                _mousePosition.x > Screen.width || _mousePosition.y > Screen.height) && !Input.GetMouseButtonUp(0))
            {
                // Outside the screen no movement is reported and no event fires, except on the
                // release frame, so a release outside the screen still reaches the up branch.
                _mouseMovement = Vector3.zero;
                return;
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Resetting the previous position here makes the first frame of a press report
                // zero movement.
                _mouseDownPosition = _prevMouseDownPosition = _mousePosition;
                JEventHandler.ExecuteEvent(JEvents.OnTouchDown);
            }

            _mouseMovement = _mousePosition - _prevMouseDownPosition;
            _prevMouseDownPosition = _mousePosition;
            if (Input.GetMouseButton(0))
            {
                // Only per-frame moves above 5 pixels raise a drag event, so slow creeping while
                // held fires none.
                if (_mouseMovement.magnitude > 5f)
                    JEventHandler.ExecuteEvent(JEvents.OnTouchDrag);
            }

            if (Input.GetMouseButtonUp(0))
            {
                JEventHandler.ExecuteEvent(JEvents.OnTouchUp);

                // A click needs the release at exactly the press position; any pixel of movement
                // leaves it only an up event.
                if (_mousePosition == _mouseDownPosition)
                {
                    JEventHandler.ExecuteEvent(JEvents.OnTouchClick);
                }
            }

        }

        public static bool IsPointerOverUIObject(Vector2 touchPos)
        {
            PointerEventData pe = new PointerEventData(EventSystem.current);
            pe.position = touchPos;

            List<RaycastResult> list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pe, list);

            // Any raycast hit at all counts, whatever object or layer it belongs to.
            return list.Count > 0;
        }

    }
}
