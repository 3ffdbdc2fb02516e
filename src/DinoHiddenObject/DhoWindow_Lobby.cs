/*
 * Lobby window that drives a chain of popups, each a serialized class with a Root object. Awake
 * indexes the popups by ePopupType, so OpenPopup shows exactly one and CloseAllPopup hides them
 * all. Button handlers walk through login, stage and level. The chosen stage and level go into
 * DhoNetDataCenter, and picking a level fades the screen and switches to the main-game scene. A
 * stage number read from the URL lets the login step jump straight to level selection once.
 */
namespace Zensator.DinoHiddenObject
{
    using System;

    using UnityEngine;
    using UnityEngine.UI;


    public class DhoWindow_Lobby : JWindow_base
    {
        [Serializable]
        public class NPopupBase
        {
            public GameObject                   Root;
        }

        [Serializable]
        public class NLoginPopup : NPopupBase
        {
            public GameObject                   LoginPanel;
            public InputField                   UserID;
            public InputField                   UserPassword;
            /// <summary>
            /// Stage taken from the URL in Awake; 0 means none, and it is zeroed after its first
            /// use in OnClickLogin_Open.
            /// </summary>
            public int                          ServerStageSelect;
        }

        [Serializable]
        public class NSignUpPopup : NPopupBase
        {
            public GameObject                   SingupPanel;
            public InputField                   UserID;
            public InputField                   NickName;
            public InputField                   Password;
            public InputField                   CheckPassword;
            public InputField                   EMail;
        }

        [Serializable]
        public class NStagePopup : NPopupBase
        {
        }

        [Serializable]
        public class NLevelPopup : NPopupBase
        {
        }

        [Serializable]
        public class NRankPopup : NPopupBase
        {
            public Transform                    ListViewRoot;
            public GameObject                   ListViewPrefab;
        }

        [Serializable]
        public class NInfoPopup : NPopupBase
        {
            public string                       School;
            public string                       Grade;
            public string                       Name;
            public string                       Number;
            public string                       Teacher;
            public string                       HighScore;
            public string                       HighestDifficulty;
        }

        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened lobby window.
        /// </summary>
        static public DhoWindow_Lobby           Instance;

        public enum ePopupType { Login, SignUp, Stage, Level, Rank, Info, Max }

        public NLoginPopup                      LoginPopup = new NLoginPopup();
        public NSignUpPopup                     SignUpPopup = new NSignUpPopup();
        public NStagePopup                      StagePopup = new NStagePopup();
        public NLevelPopup                      LevelPopup = new NLevelPopup();
        public NRankPopup                       RankPopup = new NRankPopup();
        public NInfoPopup                       InfoPopup = new NInfoPopup();

        protected NPopupBase[]                  _popups;
        protected int                           _selectedStage;

        public override  void Awake()
        {
            base.Awake();

            Instance = this;


            // Every slot below Max must be filled and each popup's Root assigned, or OpenPopup and
            // CloseAllPopup throw on that entry.
            _popups = new NPopupBase[(int)ePopupType.Max];
            _popups[(int)ePopupType.Login] = LoginPopup;
            _popups[(int)ePopupType.SignUp] = SignUpPopup;
            _popups[(int)ePopupType.Stage] = StagePopup;
            _popups[(int)ePopupType.Level] = LevelPopup;
            _popups[(int)ePopupType.Rank] = RankPopup;
            _popups[(int)ePopupType.Info] = InfoPopup;

            LoginPopup.ServerStageSelect = JUtil.GetStageInUrl();
        }

        public override void OnEnable()
        {
            // Each enable plays lobby music and starts with every popup hidden.
            DhoGameSound.PlayBGM_Lobby();

            CloseAllPopup();
        }


        /// <summary>
        /// Activates only the Root whose index equals popupType and deactivates the rest; passing
        /// Max matches no slot and so closes every popup.
        /// </summary>
        public void OpenPopup(ePopupType popupType)
        {
            for (int i = 0; i < _popups.Length; i++)
            {
                _popups[i].Root.SetActive(i == (int)popupType);
            }
        }

        public void CloseAllPopup()
        {
            foreach (var item in _popups)
            {
                item.Root.SetActive(false);
            }
        }

        // 로비
        public void OnClick_StageSelection()
        {
            DhoGameSound.PlayEffect_ButtonClick();
            OpenPopup(ePopupType.Stage);
        }

        public void OnClick_ClosePopup()
        {
            DhoGameSound.PlayEffect_ButtonClick();
            CloseAllPopup();
        }

        // 레벨 선택으로... (레벨 선택에서 나고기)
        public void OnClickLevel_Close()
        {
            DhoGameSound.PlayEffect_ButtonClick();
            
            // Backing out of level selection returns to the stage list and leaves
            // DhoNetDataCenter.Stage unchanged.
            OpenPopup(ePopupType.Stage);
        }

        // 로그인 처음으로... (스테이지 선택에서 나오기)
        public void OnClickStage_Close()
        {
            DhoGameSound.PlayEffect_ButtonClick();
            
            // Goes back to the start through OnClickLogin_Open, which may also request a login.
            OnClickLogin_Open();
        }

        // 로그인 처음으로... (랭크 화면에서)
        public void OnClickRank_Close()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            OnClickLogin_Open();
        }

        // 로그인 열기
        public void OnClickLogin_Open()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            // A login is requested only when NetworkManager reports none.
            if (NetworkManager.isLogin == false)
            {
                NetworkManager.Login();
            }

            CloseAllPopup();
            // With a URL stage of, for example, 3, the login popup is skipped: Stage becomes 3,
            // the level popup opens, and the value is zeroed so later calls show the login popup.
            if(LoginPopup.ServerStageSelect != 0)
            {
                OnClickStage_Select(LoginPopup.ServerStageSelect);
                LoginPopup.ServerStageSelect = 0;
            }
            else
            {
                OpenPopup(ePopupType.Login);
            }
        }

        // 로그인 닫기
        public void OnClickLogin_Close()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            // Hides only the login popup and leaves the others as they were.
            LoginPopup.Root.SetActive(false);
        }

        // 스테이지 선택하면 레벨선택 창 보이게
        public void OnClickStage_Select(int stage)
        {
            DhoGameSound.PlayEffect_ButtonClick();

            // The chosen stage is kept in static DhoNetDataCenter, which persists after this
            // window closes.
            DhoNetDataCenter.Stage = stage;
            OpenPopup(ePopupType.Level);
        }

        // 레벨 선택하면 해당 레벨로 이동
        public void OnClickLevel_Select(int level)
        {
            DhoGameSound.PlayEffect_ButtonClick();

            DhoNetDataCenter.GameLevel = level;

            // The scene change runs inside the fade callback; its task goes to
            // AwaitExtensions.WrapErrors instead of being awaited here, and Close follows straight
            // after.
            JSingleton<JWindowManager>.Instance.FadeOutIn(1.0f, (() =>
            {
                AwaitExtensions.WrapErrors(JSceneManager.Instance.ChangeScene("DhoScene_MainGame"));
                Close();
            }));
        }

        // 정보 팝업 열기
        public void OnClickInfo_Open()
        {
            DhoGameSound.PlayEffect_ButtonClick();
            
            OpenPopup(ePopupType.Info);
        }

        public void OnClickRank_Open()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            OpenPopup(ePopupType.Rank);
        }

        /// <summary>
        ///		종료버튼
        /// </summary>
        public void OnClick_Exit()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            // Application.Quit has no effect in the Unity editor.
            Application.Quit();
        }






    }
}
