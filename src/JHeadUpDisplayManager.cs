/*
 * Creates and tracks the HUD canvases and spawns HUD prefabs onto them. Awake finds or uses a
 * Canvas and adds two JHeadUpDisplayCanvas components to it, Overlay2D as the default and World3D.
 * MakeHud then loads a prefab asynchronously, initializes its JHeadUpDisplay against the chosen
 * canvas and registers it there. Clear and DestroyHudCanvas tear HUDs down through the canvases,
 * which own the HUD GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Linq;

namespace Zensator {
    public class JHeadUpDisplayManager : JSingleton<JHeadUpDisplayManager> {
        /// <summary>
        /// May already hold serialized canvases before Awake appends the two it creates, and type
        /// lookups return the first match in this order.
        /// </summary>
        [SerializeField] protected List<JHeadUpDisplayCanvas> _hudCanvas = new List<JHeadUpDisplayCanvas>();
        public List<JHeadUpDisplayCanvas> HudCanvas {
            get { return _hudCanvas; }
        }

        [SerializeField] protected JHeadUpDisplayCanvas _defaultHudCanvas; // 기본으로 쓸 HUD Canvas (Show/Upadte/Hide 할 대상)
        public JHeadUpDisplayCanvas DefaultHudCanvas {
            get { return _defaultHudCanvas; }
        }

        [SerializeField] protected Canvas _defaultCanvas;
        public Canvas DefaultCanvas {
            get { return _defaultCanvas; }
        }

        [SerializeField] protected Canvas _damageFontCanvas;
        public Canvas DamageFontCanvas {
            get { return _damageFontCanvas; }
        }

        /// <summary>
        /// Prepended as is to every prefab_name passed to MakeHud.
        /// </summary>
        [SerializeField] protected string _prefabPrefix;

        [SerializeField] protected GameObject _damageFontPrefab;

        public virtual void Awake() {
            if( null == _defaultCanvas )
                _defaultCanvas = FindObjectOfType<Canvas>();

            if( _defaultCanvas != null ) {
                // Camera.main is read now and may be null. A HUD fills it in later on its first
                // LateUpdate.
                _defaultHudCanvas = MakeHudCanvas( eHudType.Overlay2D, _defaultCanvas, Camera.main );
                MakeHudCanvas( eHudType.World3D, _defaultCanvas, Camera.main );
            }

            if( null == _damageFontCanvas)
                _damageFontCanvas = _defaultCanvas;
        }

        public bool AddHudCanvas( JHeadUpDisplayCanvas hud_canvas ) {
            if( hud_canvas == null ) return false;

            _hudCanvas.Add( hud_canvas );
            return true;
        }

        public void DestroyHudCanvas( JHeadUpDisplayCanvas hudCanvas ) {
            if( null == hudCanvas )
                return;

            hudCanvas?.ClearHud();
            _hudCanvas?.Remove( hudCanvas );
            // Only the component is destroyed; the Canvas and its GameObject remain.
            Destroy( hudCanvas );
        }

        public JHeadUpDisplayCanvas MakeHudCanvas( eHudType hud_type, Canvas canvas, Camera camera ) {
            // Both HUD canvases made in Awake sit as separate components on the same Canvas
            // GameObject.
            JHeadUpDisplayCanvas hud_canvas = canvas.gameObject.AddComponent<JHeadUpDisplayCanvas>();
            hud_canvas.Initialize( hud_type, canvas, camera );
            AddHudCanvas( hud_canvas );
            return hud_canvas;
        }

        public JHeadUpDisplayCanvas GetHudCanvas(int idx){
            if(_hudCanvas.Count <= idx)
                return null;
            return _hudCanvas[idx];
        }

        public JHeadUpDisplayCanvas GetHudCanvas( eHudType type ) {
            return _hudCanvas.FirstOrDefault( h => h.HudType == type );
        }

        public void Clear() {
            // List's own ForEach is chosen over the extension method. This destroys every HUD but
            // keeps all canvases.
            _hudCanvas.ForEach( m => {
                m.ClearHud();
            } );
        }


        public async Task<JHeadUpDisplay> MakeHud( eHudType hud_type, string prefab_name, Transform targetTM, Transform parentTM = null ) {
            // When no canvas of that type exists, the lookup gives null and the overload below
            // returns null.
            return await MakeHud( GetHudCanvas( hud_type ), prefab_name, targetTM, parentTM );
        }

        public async Task<JHeadUpDisplay> MakeHud( JHeadUpDisplayCanvas hudCanvas, string prefab_name, Transform targetTM, Transform parentTM = null ) {
            if( hudCanvas == null )
                return null;
            // The object is created with no parent; Initialize reparents it under the given parent
            // or the canvas.
            GameObject hud_obj = await JAssetManager.InstantiateAsync( _prefabPrefix+prefab_name, Vector3.zero, Quaternion.identity, null, false );
            if(hud_obj == null || hud_obj.GetComponent<JHeadUpDisplay>() == null)
                return null;
            
            JHeadUpDisplay hud_component = hud_obj.GetComponent<JHeadUpDisplay>();
            // Initialize runs before AddHud, so the HUD is registered even if Initialize returned
            // early for billboard type Max.
            hud_component.Initialize( hudCanvas, targetTM, parentTM );
            hudCanvas.AddHud( hud_component );
            return hud_component;
        }
    } // class JHeadUpDisplayManager
} // namespace Zensator
