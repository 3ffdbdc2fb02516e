/*
 * An object the player looks for: it holds per-object settings (id, colour, linked prop, item key
 * and score) exposed through read-only properties, plus the found flag. On wake, an animated
 * object starts one of three idle clips at a random point, so identical objects do not move in
 * step. OnUserFound marks the object found and deactivates it, which takes it out of later
 * ray-cast picks.
 */
using UnityEngine;
using UnityEngine.UI;
using static Zensator.DinoHiddenObject.DhoStageObject;

namespace Zensator.DinoHiddenObject
{
    public class DhoStageObject : DhoBaseObject
    {
        [System.Serializable]
        public class NSetting
        {
            public int ObjectId;
            public eColorType ColorType;  // 각 찾아야 할 대상이 어떤 색인지 알려주는 변수
            public DhoStageInteractive InteractiveObject;  // DhoStageInteractive 타입의 변수
            public Sprite TextureInfo;    // texture 정보를 담을 변수(배경 화면)
            /// <summary>
            /// Objects with this false are rejected by the base, colour, dual-screen and
            /// interactive selection rules and, outside dual-screen mode, are left out of a
            /// screen's list.
            /// </summary>
            public bool ToFindObject = true;
            public int ItemKey = -1;
            /// <summary>
            /// Added to the main window's score when the object is found through
            /// DoSomethingAfterObjectFound.
            /// </summary>
            public int Score = 10;
        }
        public NSetting Setting;

        private Animator _objectAnimator;    // Animator 특정 종의 Addle을 시작시키기위함
        
        protected bool _userFound;

        #region props
        public bool ToFindObject { get { return Setting.ToFindObject; } }
        public eColorType ColorType { get { return Setting.ColorType; } }
        public int ObjectId { get { return Setting.ObjectId; } }
        public int ItemKey { get { return Setting.ItemKey; } }
        public DhoStageInteractive InteractiveObject { get { return Setting.InteractiveObject; } }
        public bool UserFound { get { return _userFound; } set { _userFound = value; } }
        #endregion

        #region EVENT FUNCTIONS
        public virtual void Awake()
        {
            if (gameObject.GetComponent<Animator>())
            {
                int idleCount = 0;
                _objectAnimator = GetComponent<Animator>();
                // Integer Random.Range excludes the maximum, so this yields 1, 2 or 3. The time is
                // 0.0 to 0.9 in steps of 0.1 and is used as the normalized start time on layer 0.
                idleCount = UnityEngine.Random.Range(1, 4);
                float time = UnityEngine.Random.Range(0, 10) * 0.1f;
                switch (idleCount)
                {
                    case 1:
                        _objectAnimator.Play("Idle_Texting", 0, time);
                        break;
                    case 2:
                        _objectAnimator.Play("Idle_HardDay", 0, time);
                        break;
                    case 3:
                        _objectAnimator.Play("Idle_Generic", 0, time);
                        break;
                    default:
                        break;
                }
            }
        }
        public virtual void OnEnable()
        {
        }
        public virtual void OnUserFound()
        {
            Debug.Log("OnUserFound");
            _userFound = true;
            // Deactivation hides the object and removes its colliders from later picks.
            gameObject.SetActive(false);
        }
        #endregion
    }
}
