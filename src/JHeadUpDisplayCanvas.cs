/*
 * Holds the HUDs that share one Canvas and one HUD type, and owns their GameObjects: RemoveHud and
 * ClearHud destroy them. Each LateUpdate it fades every listed HUD by its distance from the camera
 * through JHeadUpDisplay.SetAlpha. Initialize supplies the type, Canvas and Camera, and nothing
 * runs until both Canvas and Camera are set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

namespace Zensator {
    public class JHeadUpDisplayCanvas : MonoBehaviour {
        [SerializeField] protected eHudType _hudType;
        [SerializeField] protected float _fadeDistance; // JHeadUpDisplayManager의 Canvas 생성시 Transparent Manual Fading 활성화

        [SerializeField] protected Canvas _canvas;
        [SerializeField] protected Camera _camera;
        /// <summary>
        /// Filled only through AddHud; the list order is the index GetHud uses.
        /// </summary>
        protected List<JHeadUpDisplay> _huds = new List<JHeadUpDisplay>();

        public eHudType HudType {
            get { return _hudType; }
        }

        public float FadeDistance {
            get { return _fadeDistance; }
        }

        public Canvas Canvas {
            get { return _canvas; }
        }

        public Camera Camera {
            get { return _camera; }
            set { _camera = value; }
        }

        public void Awake() {
        }

        public void Initialize( eHudType hud_type, Canvas canvas, Camera camera ) {
            _hudType = hud_type;
            _canvas = canvas;
            _camera = camera;
        }

        // Manager에서 LateUpdate에 실행되어야 한다.
        public virtual void LateUpdate() {
            // The camera may start null and be filled in later by a HUD's own LateUpdate from
            // Camera.main.
            if( null == _canvas ||
                null == _camera )
                return;

            if( _hudType == eHudType.World3D ) {
                sort_huds();
            }

            // 일정거리 떨어지면 HUD가 사라짐.
            if(_fadeDistance > 0) {
                // Distance is measured from the HUD's own position, which for Overlay2D is screen
                // coordinates rather than world space.
                Vector3 camPos = _camera.transform.position;
                foreach(var hud in _huds) {
                    float dist_to_cam = (hud.transform.position - camPos).magnitude;
                    // Alpha is 1 at or inside _fadeDistance and 0 from _fadeDistance+2 outward.
                    // With 10, a HUD 11 units away gets 0.5.
                    float alpha = Mathf.InverseLerp(_fadeDistance+2, _fadeDistance, dist_to_cam);

                    // 투명도 조절.
                    hud.SetAlpha( alpha );
                }
            }
        }

        public JHeadUpDisplay AddHud( JHeadUpDisplay hud ) {
            if( hud == null ) return null;

            // Duplicates are not checked, so adding the same HUD twice lists it twice.
            _huds.Add( hud );
            return hud;
        }

        public bool RemoveHud( JHeadUpDisplay hud ) {
            if( hud == null ) return false;

            // Unity destroys the object at the end of the frame, so it stays valid for the rest of
            // this one.
            Destroy( hud.gameObject );

            _huds.Remove( hud );
            // Returns true for any non-null HUD, even one that was not in the list.
            return true;
        }

        public void ClearHud() {
            foreach( var hud in _huds ) {
                Destroy( hud.gameObject );
            }
            _huds.Clear();
        }

        public JHeadUpDisplay GetHud(int idx){
            // An index at or past Count yields null rather than throwing.
            if(_huds.Count <= idx)
                return null;
            return _huds[idx];
        }

        protected void sort_huds() {
        }
    } // class JHeadUpDisplayCanvas
} // namespace Zensator
