/*
 * Places one HUD element over a target Transform each LateUpdate. A JHeadUpDisplayCanvas decides
 * how: Overlay2D projects the target to screen coordinates, and World3D sets the world position
 * and turns the HUD toward the camera. Initialize must run first to bind the canvas and target.
 * The canvas calls SetAlpha for distance fading. Timer and DampingAlpha hide the HUD after a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Linq;
using DG.Tweening;

namespace Zensator {
    public class JHeadUpDisplay : JObject {

        public static string _default_path = "SharedData/GUI/Prefabs/HUD/";


        /// <summary>
        /// The value Max works as an off switch: Initialize and LateUpdate both return at once for
        /// it, so such a HUD is never bound or moved.
        /// </summary>
        [SerializeField] protected eHudBillboardType _billboardType;                
        public eHudBillboardType Billboard_type {
            get { return _billboardType; }
        }
        /// <summary>
        /// Added to the target's world Y before projection, so the HUD floats above the target's
        /// pivot.
        /// </summary>
        [SerializeField] protected float _offsetYPos;
        public float OffsetYPos {
            get { return _offsetYPos; }
            set { _offsetYPos = value; }
        }
        [SerializeField] protected JHeadUpDisplayCanvas _hudCanvas;
        public JHeadUpDisplayCanvas HudCanvas {
            get { return _hudCanvas; }
            set { _hudCanvas = value; }
        }
        [SerializeField] protected Transform _targetTM;
        public Transform TargetTM {
            get { return _targetTM; }
            set { _targetTM = value; }
        }
        public eHudType HudType {
            get { return _hudCanvas.HudType; }
        }

        protected CanvasGroup _canvas_group;
        private Sequence seq;

        /// <summary>
        /// When the billboard type is Max, this returns before storing anything, which leaves
        /// _hudCanvas null for later calls such as HudType or Destroy.
        /// </summary>
        public virtual void Initialize( JHeadUpDisplayCanvas hud_canvas, Transform targetTM, Transform parentTM = null ) {
            if( Billboard_type == eHudBillboardType.Max ) 
                return;

            _hudCanvas = hud_canvas;
            _targetTM = targetTM;

            if( null == parentTM )
                parentTM = _hudCanvas.transform; // 기본 부모 Canvas로 설정.

            transform.SetParent( parentTM );
            // Fires the event after parenting, so handlers see the HUD already placed under its
            // parent.
            this.ExecuteEvent( "OnHeadUpDisplayInitialized" );
        }

        public override void Destroy() {
            // RemoveHud destroys this GameObject and drops it from the canvas list before the base
            // teardown runs.
            _hudCanvas.RemoveHud( this );

            base.Destroy();
        }


        // Update is called once per frame
        public virtual void LateUpdate() {
            // Manager에서 LateUpdate에 실행되어야 한다.
            if( Billboard_type == eHudBillboardType.Max )
                return;

            if( _targetTM == null )
                return;

            // A negative Timer means no auto-hide. From 0.5 at 60 fps, about 30 frames pass before
            // the object is deactivated; this frame's placement still runs.
            if (0 <= Timer){
                Timer -= Time.deltaTime;
                if(0 >= Timer) gameObject.SetActive(false);
            }
            Vector3 worldPos = _targetTM.position;
            worldPos.y += _offsetYPos;

            // Writing Camera.main back to the shared canvas lets every HUD on it, and the canvas
            // fade pass, reuse it.
            if( _hudCanvas.Camera == null )
                _hudCanvas.Camera = Camera.main;

            Camera camera_ = _hudCanvas.Camera;

            if( HudType == eHudType.Overlay2D ) {
                // UI Overlay는 Screen 좌표를 계산하여 배치한다.
                Vector3 screenPos = camera_.WorldToScreenPoint( worldPos );

                // A point behind the camera projects mirrored onto the screen, so x is pushed far
                // outside the view instead.
                if( screenPos.z < 0f ) // 월드 기준 뒤쪽으로 넘어갔을 땐 화면 밖의 좌표로 두기.
                    screenPos.x = -10000f;

                transform.position = screenPos;
                transform.localRotation = Quaternion.identity;
                transform.localScale = Vector3.one;
            } else if( HudType == eHudType.World3D ) {
                // 월드 3D의 경우, 월드의 위치로 자유롭게 위치시킬 수 있다.
                transform.position = worldPos;

                // None copies the full camera rotation so the HUD lies parallel to the view.
                // RotationY keeps only the yaw so it stays upright. Other types leave rotation
                // alone.
                if( _billboardType == eHudBillboardType.None ) {
                    transform.rotation = camera_.transform.rotation;
                } else if( _billboardType == eHudBillboardType.RotationY ) {
                    transform.rotation = Quaternion.Euler( 0, camera_.transform.eulerAngles.y, 0 );
                }
            }
        }


        // 투명도 조절.
        public void SetAlpha(float alpha) {
            if(_canvas_group == null){
                // The CanvasGroup is added lazily on first use and cached; DampingAlpha relies on
                // it existing.
                _canvas_group = gameObject.GetOrAddComponent<CanvasGroup>();
            }
            _canvas_group.alpha = alpha;
            // Alpha 0 deactivates the object and any positive alpha activates it again.
            gameObject.SetActive(alpha > 0);
        }
        public override void Awake() {
            base.Awake();
        }

        /// <summary>
        /// Starts at -1, so auto-hide stays off until a caller sets a positive time.
        /// </summary>
        public float Timer = -1f;
        float _dampingTime;
        /// <summary>
        /// Needs a CanvasGroup already on the object, such as one added by SetAlpha. Its own time
        /// grows each call, apart from Timer, and alpha only starts dropping by deltaTime per frame
        /// once that time reaches delayTime.
        /// </summary>
        public void DampingAlpha(float delayTime){
            _dampingTime += Time.deltaTime;
            if(delayTime > _dampingTime)
                return;

            // With alpha at 1, fading takes about one second after the delay, because each call
            // subtracts one frame's deltaTime.
            if(gameObject.GetComponent<CanvasGroup>().alpha > 0)
                gameObject.GetComponent<CanvasGroup>().alpha -= Time.deltaTime;

            if(gameObject.GetComponent<CanvasGroup>().alpha <= 0)
                gameObject.SetActive(false);
        }
    } // class JHeadUpDisplay
} // namespace Zensator
