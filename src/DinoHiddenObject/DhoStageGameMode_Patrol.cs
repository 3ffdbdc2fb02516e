/*
 * Patrol game mode: an actor walks a loop of points while a speech bubble above it shows the
 * picture of one object the player must find. OnEnable caches the patrol points, creates the
 * bubble on the main canvas, places the actor at the first point and binds the bubble to the
 * actor's HUD bone. Each Update moves the actor, keeps the bubble over it and counts down to the
 * next picture. ModeTime is the shared per-frame step for both movement and countdown; SetModeTime
 * sets it, and 0 freezes both. A correct pick marks the object found and zeroes the countdown, so
 * the next Update shows the next object that is not yet found.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoHiddenObject
{
    public class DhoStageGameMode_Patrol : DhoStageGameMode
    {
        [SerializeField] public NSpeech ActorSpeechData = new NSpeech();

        [Serializable]
        public class NSpeech
        {
            private const string HUDBoneName = "Bone_HUD";
            public Transform ActorHUDBone;
            public Vector3 Offset;
            
            // 액터에서 Bone_HUD 찾기
            public void Initialize(GameObject actor)
            {
                actor.GetComponentsInChildren<Transform>(true).ForEach(
                    (t) =>
                    {
                        if (t.name == HUDBoneName)
                        {
                            ActorHUDBone = t;
                        }
                    });
            }
        }

        [Serializable]
        public class NPatrolModeSetting
        {
            public Transform MoveTarget;
            public Transform SpeachTransform;
            public Transform ToPatrolPoints;
            
            [NonSerialized]
            public Transform[] PatrolPoints;
            public int Index = 0;
        }

        [Serializable]
        public class NSceneUISetting
        {
            public GameObject Prefab_Speach;
            [NonSerialized] public GameObject Inst_Speach;
            public RectTransform CanvasRect;
            public Camera SceneCamera;
            public float OffSetY = 0.0f;

            public float TextureChageTime;
            public int Index;
        }

        public NPatrolModeSetting PatrolModeSetting;
        public NSceneUISetting UISetting;

        public RectTransform CanvasRect { get => UISetting.CanvasRect; }
        public GameObject HudSpeach
        {
            get { return UISetting.Inst_Speach; }
            set { UISetting.Inst_Speach = value; }
        }

        public Transform[] PatrolPoints { get => PatrolModeSetting.PatrolPoints; }
        public Transform MoveTarget { get => PatrolModeSetting.MoveTarget; }

        public int Index { get => PatrolModeSetting.Index; set => PatrolModeSetting.Index = value; }
        private DhoStageObject[] FindObjects;
        public float ModeTime = 0;
        public override eGameMode GameMode => eGameMode.Patrol;

        public override void Awake()
        {
            base.Awake();
        }

        public override void OnEnable()
        {
            base.OnEnable();
            ModeTime = Time.deltaTime;

            // Points are copied from the children in order before the parent is moved, and moving
            // the parent carries all of them along.
            PatrolModeSetting.PatrolPoints = new Transform[PatrolModeSetting.ToPatrolPoints.childCount];
            for (int i = 0; i < PatrolModeSetting.ToPatrolPoints.childCount; i++)
            {
                PatrolModeSetting.PatrolPoints[i] = PatrolModeSetting.ToPatrolPoints.GetChild(i);
            }
            // Centers the point group on this object horizontally, at the actor's height.
            PatrolModeSetting.ToPatrolPoints.position = new Vector3(this.transform.position.x ,MoveTarget.position.y, this.transform.position.z);

            // InitUI must run before InitTexture, which writes into the bubble it creates.
            InitUI();

            TargetSetPos(0);

            InitTexture();

            ActorSpeechData.Initialize(MoveTarget.gameObject);

            // Replaces the list taken by InitTexture with every object under the screen whose
            // ToFindObject flag is set.
            FindObjects = StageGameScreen.GetComponentsInChildren<DhoStageObject>().Where(m => m.ToFindObject).ToArray();
        }

        public void OnDisable()
        {
            // The bubble is parented to the main canvas rather than to this object, so it is
            // destroyed explicitly here.
            UnityEngine.GameObject.Destroy(HudSpeach);
        }

        public void InitUI()
        {
            UISetting.CanvasRect = DhoRoot.Instance.Manager.MainCanvas.GetComponent<RectTransform>();
            HudSpeach = Instantiate(UISetting.Prefab_Speach);
            HudSpeach.transform.SetParent(CanvasRect);
            // overrideSorting lets the bubble's own Canvas sort order apply instead of the parent
            // canvas's.
            HudSpeach.GetComponent<Canvas>().overrideSorting = true;
        }
        public void UpdateUI()
        {
            // A destroyed or missing bubble tests false, so no position update is attempted.
            if (!HudSpeach)
            {
                return;
            }
            // The bone position plus Offset is projected through SceneCamera into screen pixels,
            // which becomes the bubble's RectTransform position.
            Vector3 actorPos = ActorSpeechData.ActorHUDBone.position + ActorSpeechData.Offset;
            Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(UISetting.SceneCamera, actorPos);

            HudSpeach.GetComponent<RectTransform>().position = screenPoint;
        }

        private void TargetSetPos(int inputIndex)
        {
            MoveTarget.position = new Vector3(PatrolPoints[inputIndex].position.x, MoveTarget.position.y, PatrolPoints[inputIndex].position.z);
        }

        /// <summary>
        /// The actor heads for PatrolPoints[Index + 1] and advances Index once it is within 0.1.
        /// With 4 points, Index 3 resets to -1, so the next target is point 0 and the loop closes.
        /// Each frame it moves ModeTime units and turns toward the target.
        /// </summary>
        private void MoveUpdate()
        {
            if (Index >= PatrolPoints.Length - 1)
            {
                Index = -1;
            }

            Vector3 dir = (PatrolPoints[Index + 1].position - MoveTarget.position).normalized;

            DhoGameUtil.LookAt(MoveTarget.gameObject, PatrolPoints[Index + 1].gameObject, true, 5.0f, ModeTime);

            MoveTarget.position += dir * ModeTime;

            if (Vector3.Distance(MoveTarget.position, PatrolPoints[Index + 1].position) < 0.1f)
            {
                Index++;
            }
        }

        public void InitTexture()
        {
            FindObjects = StageGameScreen.ToFindObjects;
            // Shows the picture of the object at UISetting.Index.
            HudSpeach.transform.GetChild(0).GetComponent<Image>().sprite = FindObjects[UISetting.Index].Setting.TextureInfo;
        }
        /// <summary>
        /// The countdown is skipped once the game is cleared. At zero or below, the list is
        /// rebuilt, Index advances and wraps to 0 past the end, and found objects are skipped. The
        /// new picture is shown and the timer resets to 3.
        /// </summary>
        public void ChangeSpeachTexture()
        {
            if (CheckGameClear())
            {
                return;
            }
            
            UISetting.TextureChageTime -= ModeTime;
            if (UISetting.TextureChageTime <= 0)
            {
                FindObjects = StageGameScreen.GetComponentsInChildren<DhoStageObject>().Where(m => m.ToFindObject).ToArray();

                UISetting.Index++;

                if(HudSpeach.transform.GetChild(0))
                {
                    if (UISetting.Index > FindObjects.Length - 1)
                    {
                        UISetting.Index = 0;
                    }

                    // Found objects from Index on are skipped, wrapping at the end of the list.
                    for(int i = 0; i < FindObjects.Length && FindObjects[UISetting.Index].UserFound; i++)
                    {
                        UISetting.Index = (UISetting.Index + 1) % FindObjects.Length;
                    }
                    HudSpeach.transform.GetChild(0).GetComponent<Image>().sprite = FindObjects[UISetting.Index].Setting.TextureInfo;
                }

                UISetting.TextureChageTime = 3.0f;
            }
        }

        /// <summary>
        /// Any value other than exactly 0 sets the actor's Animator back to speed 1.
        /// </summary>
        public void SetModeTime(float modeTime)
        {
            ModeTime = modeTime;

            if(modeTime == 0)
            {
                PatrolModeSetting.MoveTarget.GetComponent<Animator>().speed = 0;
            }
            else
            {
                PatrolModeSetting.MoveTarget.GetComponent<Animator>().speed = 1;
            }
        }

        public override void Update()
        {
            base.Update();
            MoveUpdate();
            UpdateUI();
            ChangeSpeachTexture();
        }

        /// <summary>
        /// Only the object currently pictured in the bubble counts as correct. Either way, an O or
        /// X head-up display is shown on the screen for 1.0.
        /// </summary>
        public override bool OnObjectSelected(DhoStageObject selectedObject, int screenIndex)
        {
            bool bCorrectAnswer = false;
            if (selectedObject == FindObjects[UISetting.Index])
            {
                bCorrectAnswer = true;
            }
            
            if (bCorrectAnswer)
            {
                StageGameScreen.SetHeadUpDisplay(eHeadUpDisplayType.O, selectedObject, 1.0f);
                selectedObject.OnUserFound();
                DoSomethingAfterObjectFound(selectedObject);
                // Zeroing the timer makes the next ChangeSpeachTexture switch to a new picture at
                // once.
                UISetting.TextureChageTime = 0.0f;
            }
            else
            {
                StageGameScreen.SetHeadUpDisplay(eHeadUpDisplayType.X, selectedObject, 1.0f);
            }

            return bCorrectAnswer;
        }
    }
}
