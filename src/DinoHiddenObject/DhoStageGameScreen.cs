/*
 * One play area: it collects the stage objects to find, counts them by name and builds its own HUD
 * markers. It turns left-button releases into picks that go to the active game mode. Each click is
 * ray-cast twice: once for a stage object passed to OnObjectSelected, and once for an interactive
 * prop, which is toggled when not Open. The hint button flashes matching objects with a
 * highlighter tween. Awake reads the game mode from the level singleton, so the level's mode must
 * be set before a screen wakes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using HighlightingSystem;


namespace Zensator.DinoHiddenObject
{
    public class DhoStageGameScreen : DhoBaseObject
    {
        [System.Serializable]
        public class NSetting
        {
            /// <summary>
            /// Passed with each pick to OnObjectSelected. DualScreen uses it to choose the screen
            /// that shows the HUD.
            /// </summary>
            public int ScreenIndex;
            public Color HintColor = Color.green;
        }
        public NSetting Setting;

        public DhoCameraController CameraController;
        protected JHeadUpDisplayCanvas _hudCanvas;
        /// <summary>
        /// Three slots, filled in initDefaultHeadUpDisplay: an O marker, an X marker and a second O
        /// marker, indexed by the eHeadUpDisplayType value.
        /// </summary>
        protected GameObject[] _defaultHeadUpDisplays = new GameObject[3];
        protected DhoStageObject[] _toFindObjects;

        // 힌트 셋팅
        protected Dictionary<string, int> _toFindObjectsMaxCount;
        protected Dictionary<string, int> _toFindObjectsCurCount;
        /// <summary>
        /// True while a hint flash runs. Further hint clicks are ignored until the tween sequence
        /// completes.
        /// </summary>
        public bool Hinting;

        #region props
        public Camera UnityCamera { get { return CameraController.UnityCamera; } }
        public DhoStageObject[] ToFindObjects { get { return _toFindObjects; } }

        public Dictionary<string, int> ToFindObjectsMaxCount { get { return _toFindObjectsMaxCount; } }
        public Dictionary<string, int> ToFindObjectsCurCount { get { return _toFindObjectsCurCount; } }

        public DhoStageGameLevel StageGameLevel { get { return DhoStageGameLevel.Instance; } }
        public DhoStageGameMode StageGameMode
        {
            get { return StageGameLevel.StageGameMode; }
        }

        public int ScreenIndex { get { return Setting.ScreenIndex; } }
        public GameObject[] DefaultHeadUpDisplays { get { return _defaultHeadUpDisplays; } }

        #endregion


        #region EVENT FUNCTIONS
        public virtual void Awake()
        {

            if (StageGameMode.GameMode == eGameMode.DualScreen)
            {
                // In dual-screen mode, every DhoStageObject under the parent, from all screens and
                // without the ToFindObject filter, goes into this screen's list.
                _toFindObjects = transform.parent.gameObject.GetComponentsInChildren<DhoStageObject>();
            }
            else
            {
                _toFindObjects = GetComponentsInChildren<DhoStageObject>()
                    .Where(m => m.ToFindObject).ToArray();
            }

            FindObjectsCount();
            _hudCanvas = JSingleton<JHeadUpDisplayManager>.Instance
                .MakeHudCanvas(eHudType.Overlay2D, DhoRoot.Instance.Manager.MainCanvas, UnityCamera);

            initDefaultHeadUpDisplay();
        }
        public virtual void OnEnable()
        {
            if (StageGameMode.GameMode == eGameMode.DualScreen)
            {
                // In dual-screen mode, the camera controller's touch range is set to Right.
                CameraController.TouchRange = DhoCameraController.eTouchRange.Right;
            }

        }
        public virtual void OnDestroy()
        {
            // The HUDs are built once, in Awake, so they go with the screen. The null-conditional
            // lets this run during teardown, when the manager singleton may already be gone.
            JSingleton<JHeadUpDisplayManager>.Instance?.DestroyHudCanvas(_hudCanvas);
            for (int i = 0; i < _defaultHeadUpDisplays.Length; i++)
                Destroy(_defaultHeadUpDisplays[i]);
        }

        public void initDefaultHeadUpDisplay()
        {
            GameObject[] prefabHuds = new GameObject[2];
            prefabHuds[0] = Resources.Load<GameObject>("01. Gui/03. HeadUpDisplay/Hud_O");
            prefabHuds[1] = Resources.Load<GameObject>("01. Gui/03. HeadUpDisplay/Hud_X");
            
            var Parent = DhoRoot.Instance.Manager.MainCanvas.transform;
            _defaultHeadUpDisplays[0] = GameObject.Instantiate(prefabHuds[0], Vector3.zero, Quaternion.identity, Parent);
            _defaultHeadUpDisplays[1] = GameObject.Instantiate(prefabHuds[1], Vector3.zero, Quaternion.identity, Parent);
            // The third slot is a separate instance of the O prefab, so it can show at the same
            // time as the first.
            _defaultHeadUpDisplays[2] = GameObject.Instantiate(prefabHuds[0], Vector3.zero, Quaternion.identity, Parent);

            for (int i = 0; i < _defaultHeadUpDisplays.Length; i++)
                if (_defaultHeadUpDisplays[i])
                {
                    // Each marker is bound to this screen's HUD canvas, which was made with this
                    // screen's camera, and starts hidden.
                    _defaultHeadUpDisplays[i].GetComponent<JHeadUpDisplay>().HudCanvas = _hudCanvas;
                    _defaultHeadUpDisplays[i].SetActive(false);
                }
        }

        public virtual void Update()
        {
            if (Input.GetMouseButtonUp(0) && !JInputSystem.MouseDragging && !JInputSystem.IsPointerOverUI)
            {
                // No pick happens while the guide popup is open.
                if (DhoWindow_MainGame.Instance.Popup_Guid.Root.activeSelf)
                    return;

                var obj = PickStageObject(JInputSystem.MousePosition);
                if (obj != null)
                {
                    StageGameMode.OnObjectSelected(obj, ScreenIndex);
                }
                // This ray has no filter, so the nearest collider of any kind decides which prop,
                // if any, is found.
                DhoStageInteractive interactive = PickInteractiveObject(JInputSystem.MousePosition);
                if (interactive && interactive.Setting.AniState != eAnimationState.Open)
                {
                    interactive.SetState();
                }
            }
           
        }
        #endregion
        public void HintButtonClick()
        {
            if (Hinting)
                return;
            Hinting = true;
            int maxobj = 0;
            Sequence mySeq = DOTween.Sequence();
            if(StageGameMode.GameMode == eGameMode.Match)
            {
                // Outside Match mode maxobj stays 0, so only objects with ObjectId 0 or lower are
                // highlighted.
                maxobj = StageGameMode.GetComponent<DhoStageGameMode_Match>().MatchObjectMaxID;
             }
            for (int i = 0; i < ToFindObjects.Length; i++)
            {
                // An object without a Highlighter is skipped.
                if (ToFindObjects[i].gameObject.GetComponent<Highlighter>() == null)
                    continue;

                if (ToFindObjects[i].ObjectId <= maxobj)
                {
                    var highlighter = ToFindObjects[i].gameObject.GetComponent<Highlighter>();
                    highlighter.enabled = true;
                    highlighter.overlay = true;
                    highlighter.constant = true;

                    var color = Setting.HintColor;
                    // The flash starts fully opaque, whatever alpha HintColor holds.
                    color.a = 1f;
                    highlighter.constantColor = color;

                    // Each tween fades alpha from 1 to 0 over one second and yoyos 5 times. A
                    // flash therefore lasts about 5 seconds and, after an odd number of loops,
                    // ends faded out. Completion of the joined sequence clears Hinting.
                    mySeq.Join(DOTween.ToAlpha(() => highlighter.constantColor, alpha => highlighter.constantColor = alpha, 0f, 1f)
                            .SetEase(Ease.InQuad).SetLoops(5, LoopType.Yoyo))
                        .onComplete += () => { Hinting = false; };
                }
            }
        }

        #region PRIVATE FUNCTIONS
        public bool PickPosition(Vector3 scnPos, out Vector3 position)
        {
            RaycastHit hit;
            if (JUtil.RaycastScreen(UnityCamera, scnPos, out hit))
            {
                position = hit.point;
                return true;
            }
            position = Vector3.zero;
            return false;
        }

        public DhoStageObject PickStageObject(Vector3 scnPos)
        {
            var hit = JUtil.RaycastAllScreen(UnityCamera, scnPos, "FindObject")
                .OrderBy(m => m.distance).FirstOrDefault();
            if (null == hit.transform)
                return null;

            // The nearest hit may be a child collider, so the search walks up to the owning
            // DhoStageObject.
            var go = hit.transform.GetComponentInParent<DhoStageObject>();
            if (null != go)
                return go;
            return null;

        }

        public DhoStageInteractive PickInteractiveObject(Vector3 scnPos)
        {
            var hit = JUtil.RaycastAllScreen(UnityCamera, scnPos)
                .OrderBy(m => m.distance).FirstOrDefault();
            if (!hit.transform)
                return null;

            var go = hit.transform.GetComponentInParent<DhoStageInteractive>();
            if (go)
                return go;
            return null;
        }

        public void SetHeadUpDisplay(eHeadUpDisplayType hudType, DhoStageObject target, float timer = 1f)
        {
            // The enum value is used as the array index, so it must be 0, 1 or 2.
            int idx = (int)hudType;
            GameObject headUpDisplayObj = _defaultHeadUpDisplays[idx];
            JHeadUpDisplay headUpDisplay = headUpDisplayObj.GetComponent<JHeadUpDisplay>();
            if (target != null)
                headUpDisplay.TargetTM = target.transform;
            // A null target hides the marker and keeps its previous TargetTM, but the timer is
            // still set.
            headUpDisplayObj.SetActive(target != null);
            headUpDisplay.Timer = timer;
        }

        public JHeadUpDisplay GetHeadUpDisplay(eHeadUpDisplayType hudType)
        {
            return _defaultHeadUpDisplays[(int)hudType].GetComponent<JHeadUpDisplay>();
        }

        #endregion
        /// <summary>
        /// 오브젝트 카운팅 함수
        /// </summary>
        public void FindObjectsCount()
        {
            _toFindObjectsMaxCount = new Dictionary<string, int>();
            _toFindObjectsCurCount = new Dictionary<string, int>();
            for (int i = 0; i < _toFindObjects.Length; i++)
            {
                var name = _toFindObjects[i].name;
                int id;
                // TryGetValue leaves id at 0 for a new name, so the first occurrence stores 1.
                // Example: Egg, Egg, Bone gives {Egg: 2, Bone: 1}, and every current count starts
                // at 0.
                _toFindObjectsMaxCount.TryGetValue(name, out id);
                _toFindObjectsMaxCount[name] = ++id;
                _toFindObjectsCurCount[name] = 0;
            }

        }
    }

}
