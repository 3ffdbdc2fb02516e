/*
 * Runs the in-game HUD of a hidden-object level. It builds one slot per object to find, counts
 * down how many finds remain, shows level, timer and score every frame, and opens and closes the
 * guide, pause, retry, result, description and interactive popups. Shared game state lives in
 * static DhoNetDataCenter fields (Stage, GameLevel, GameTimer, Score, GameState), which this
 * window reads each frame and writes on scoring and clearing. InitGameMode must run before slots
 * or counters are touched, because it picks GameModeWindow.CurrentMode, which every slot and
 * counter lookup searches. Each find arrives through ManageItemSlot, and a clear is detected when
 * the description popup is closed, which then schedules the result popup and reports the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoHiddenObject
{
    /// <summary>
    /// OnClick_ColorPalette casts its int argument to this enum, so a member's position (Red = 0
    /// through Purple = 5) is the value a palette button must send.
    /// </summary>
    public enum eColorType
    {
        Red,
        Orange,
        Yellow,
        Green,
        Blue,
        Purple,
    }

    public class DhoWindow_MainGame : JWindow_base
    {
        /// <summary>
        /// Set in Awake, so it stays null until this window has awakened, and a later awakened
        /// instance replaces it.
        /// </summary>
        public static DhoWindow_MainGame Instance = null;

        public DhoRoot Root                         => DhoRoot.Instance;
        public DhoStageGameLevel StageGameLevel     => DhoStageGameLevel.Instance;
        public DhoStageGameMode StageGameMode       => StageGameLevel.StageGameMode;
        /// <summary>
        /// Always screen 0; DualScreen mode reads its find counts from StageGameScreens[1] instead,
        /// in AddSlot, FindStageObject, ShowPanelObjectListCountNumber and ManageItemSlot.
        /// </summary>
        public DhoStageGameScreen StageGameScreen   => StageGameLevel.StageGameScreens[0];

        [Serializable] public class NTutorialWindow                 { public GameObject WindowRoot; public Text TutorialText; public bool IsTutorial = true; }
        [Serializable] public class NItemWindow                     { public Text[] ItemCounts = new Text[3]; }
        [Serializable] public class NInformation                    { public Text Level; public Text Timer; public Text Score; }
        /// <summary>
        /// Roots is indexed by the eGameMode value in InitGameMode, so entry i must hold the UI
        /// root for the mode whose value is i; the default length is 7 and null entries are
        /// skipped.
        /// </summary>
        [Serializable] public class NGameModeWindow                 { public GameObject CurrentMode; public GameObject[] Roots = new GameObject[7]; }
        [Serializable] public class NPopup_DescriptionItem          { public GameObject Root; public GameObject ClickBlock; }
        [Serializable] public class NPopup_Guid                     { public GameObject Root; }
        [Serializable] public class NPopup_Retry                    { public GameObject Root; }
        [Serializable] public class NPopup_Result                   { public GameObject Root; public Text Score; }
        [Serializable] public class NPopup_Pause                    { public GameObject Root; }
        [Serializable] public class NPopup_Interactives             { public GameObject Root; }
        [Serializable] public class NZoomButtons                    { public Slider Slider; }
        

        public NTutorialWindow TutorialWindow                       = new NTutorialWindow();
        public NItemWindow ItemWindow                               = new NItemWindow();
        public NInformation Information                             = new NInformation();
        public NGameModeWindow GameModeWindow                       = new NGameModeWindow();
        public NPopup_DescriptionItem Popup_DescriptionItem         = new NPopup_DescriptionItem();
        public NPopup_Guid Popup_Guid                               = new NPopup_Guid();
        public NPopup_Retry Popup_Retry                             = new NPopup_Retry();
        public NPopup_Result Popup_Result                           = new NPopup_Result();
        public NPopup_Pause Popup_Pause                             = new NPopup_Pause();
        public NPopup_Interactives Popup_Interactives               = new NPopup_Interactives();
        /// <summary>
        /// Its slider value becomes every camera's distance in OnValueChanged_CameraZoomInOut.
        /// </summary>
        public NZoomButtons ZoomSlider                              = new NZoomButtons();

        // private
        private int _findObjectCount;
        private bool _isOnPopupResult;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }
        /// <summary>
        /// Runs every time the window is shown, so slots and popups are rebuilt on each activation.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            RefreshWindow();
        }

        public void RefreshWindow()
        {
            _isOnPopupResult = false;

            // ClearSlot uses Destroy, which removes children only at the end of the frame. If
            // AddSlot ran at once, it would still see those children under the slot parent and
            // return without building anything. The delay below avoids this.
            ClearSlot();

            // 창을 켜면 모든 팝업 끔.
            CloseAllPopups();

            // 슬롯 0.15초뒤에 출력
            DelayRun(0.15f, () => { AddSlot(); });

            // 가이드 창 활성화
            Popup_Guid.Root.SetActive(true);
            // Alpha is forced to 1 so the guide is fully opaque whatever value the CanvasGroup
            // held before.
            Popup_Guid.Root.GetComponent<CanvasGroup>().alpha = 1.0f;
        }

        /// <summary>
        /// Activates the UI root for the given mode, builds slots and the remaining-count label
        /// under it, then fills the guide text. The guide text follows StageGameMode.GameMode
        /// rather than the parameter, and the stage number selects its wording.
        /// </summary>
        public void InitGameMode(eGameMode gameMode)
        {
            int count = GameModeWindow.Roots.Length;

            for (int i = 0; i < count; ++i)
            {
                if (null != GameModeWindow.Roots[i])
                {
                    // For example, a mode whose value is 2 activates Roots[2] and deactivates
                    // every other non-null root.
                    GameModeWindow.Roots[i].SetActive((int)gameMode == i);
                }
            }

            // Must be set before InitUI, because AddSlot and ShowPanelObjectListCountNumber search
            // under CurrentMode. A mode value at or past Roots.Length throws
            // IndexOutOfRangeException here.
            GameModeWindow.CurrentMode = GameModeWindow.Roots[(int)gameMode];

            InitUI();

            // 임시로 여기다 적음.
            string guidText = "";

            // Stage 2 swaps in a different noun in the Normal, Patrol and Match texts. Interactive
            // picks a place word for stages 3, 5 and 6 and a default word for the rest. A mode
            // without a case leaves the guide label empty.
            switch (StageGameMode.GameMode)
            {
            case eGameMode.Normal:
                guidText = $"보기를 통해 해당 {(DhoNetDataCenter.Stage == 2 ? "직업" : "물건")} 찾기!";
                break;
            case eGameMode.Interactive:
                string text = "";
                switch (DhoNetDataCenter.Stage)
                {
                case 3: text = "공간"; break;
                case 5: text = "행성"; break;
                case 6: text = "농장"; break;
                default: text = "방"; break;
                }

                guidText = $"<color=red>{text}</color>을 탐험하면서 사물 안에 <color=red>숨어있는 물건</color>을 찾아봅시다!";
                break;
            case eGameMode.Patrol:
                guidText = $"공룡이 <color=red>생각</color>하는 모든 {(DhoNetDataCenter.Stage == 2 ? "직업" : "물건")} 찾기!";
                break;
            case eGameMode.DualScreen:
                guidText = $"<color=red>양쪽화면</color>을 주시하여 <color=red>틀린그림</color> 찾기!";
                break;
            case eGameMode.Silhouette:
                guidText = $"<color=red>실루엣</color>을 통해 <color=red>숨은그림</color> 찾기!";
                break;
            case eGameMode.Match:
                guidText = $"갯수가 <color=red>2개</color>인 {(DhoNetDataCenter.Stage == 2 ? "직업" : "물건")} 찾기!";
                break;
            }

            // Writes to the first Text found under the guide root, so that root should hold a
            // single label.
            Popup_Guid.Root.GetComponentInChildren<Text>().text = guidText;
        }

        public void Update()
        {
            UpdateInformation();

            // Any left click while the guide is visible hides it 0.15 seconds later. Several
            // clicks in that window each schedule a hide, which has the same effect.
            if (Popup_Guid.Root.activeSelf && Input.GetMouseButtonDown(0))
            {
                DelayRun(0.15f, () => { Popup_Guid.Root.SetActive(false); });
            }

            if (Input.GetKeyDown(KeyCode.F1)) { DhoNetDataCenter.GameTimer -= 10.0f; }
        }

        /// <summary>
        /// Rebuilds the three header labels each frame from the shared static state, so changes
        /// made elsewhere appear within one frame.
        /// </summary>
        public void UpdateInformation()
        {
            Information.Level.text = $"{DhoNetDataCenter.Stage}-{DhoNetDataCenter.GameLevel}";

            TimeSpan timeSpan   = TimeSpan.FromSeconds(DhoNetDataCenter.GameTimer);
            // Uses only the Minutes and Seconds parts. 125.7 s gives "02:05", and 3700 s (1 h 1
            // min 40 s) gives "01:40" because the hour part is not shown.
            string timer        = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);

            Information.Timer.text  = timer;
            Information.Score.text  = $"{DhoNetDataCenter.Score}";
        }

        #region UI액션함수
        public void OnClick_ToLobby()
        {
            Root.ChangeToLobby();
        }

        public void OnClick_Retry()
        {
            OnClickRetry_Retry();
        }

        /// <summary>
        /// Adds to the shared static Score, which UpdateInformation shows on the next frame and the
        /// result popup shows as "+ score".
        /// </summary>
        public void AddScore(int score)
        {
            DhoNetDataCenter.Score += score;
        }
        #endregion

        #region 업적
        public void RefreshItemWindow()
        {
        }

        /// <summary>
        /// UI button events can pass an int but not this enum, so this overload casts and forwards.
        /// </summary>
        public void OnClick_UseItem(int itemType)
        {
            OnClick_UseItem((eItemType)itemType);
        }

        public void OnClick_UseItem(eItemType itemType)
        {
            Debug.Log($"OnClick_UseItem:{itemType.ToString()}");
        }
        #endregion

        #region 팝업 제어화면

        // 팝업창들 끄기
        void CloseAllPopups()
        {
            // The guide popup is not in this list; RefreshWindow and Update show and hide it
            // separately.
            Popup_DescriptionItem.Root.SetActive(false);
            Popup_Retry.Root.SetActive(false);
            Popup_Result.Root.SetActive(false);
            Popup_Pause.Root.SetActive(false);
            Popup_Interactives.Root.SetActive(false);
        }
        #region 재시작 팝업
        /// <summary>
        /// Closes every other popup first so only the retry popup is visible.
        /// </summary>
        public void OpenRetryPopup()
        {
            DhoGameSound.PlayEffect_PopupRetry();

            CloseAllPopups();
            Popup_Retry.Root.SetActive(true);
        }

        /// <summary>
        /// Switches to the lobby before closing this window; the retry and result close handlers
        /// follow the same order.
        /// </summary>
        public void OnClickRetry_Close()
        {
            Root.ChangeToLobby();
            Close();
        }

        /// <summary>
        /// The BGM restart, level restart and popup hide all run inside the FadeOutIn callback,
        /// between its fade out and fade in.
        /// </summary>
        public void OnClickRetry_Retry()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            JWindowManager.Instance.FadeOutIn(1.0f, () =>
            {
                DhoGameSound.PlayBGM_Stage(DhoNetDataCenter.Stage);

                DhoScene_MainGame.Instance.RestartLevel();
                Popup_Retry.Root.SetActive(false);
            });
        }

        /// <summary>
        /// Returns to the lobby, then opens stage selection on the stage just played, inside the
        /// fade callback.
        /// </summary>
        public void OnClickRetry_Return()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            JWindowManager.Instance.FadeOutIn(1.0f, () =>
            {
                OnClick_ToLobby();

                DhoWindow_Lobby.Instance.OnClickStage_Select(DhoNetDataCenter.Stage);
            });
        }
        #endregion

        #region 결과 팝업
        /// <summary>
        /// Shows the result popup two seconds after the call. The GameState guard stops repeat
        /// calls once the caller has set the state to Result, but a callback already scheduled
        /// still runs.
        /// </summary>
        public void OpenResultPopup()
        {
            if (DhoNetDataCenter.GameState == eGameState.Result)
            {
                return;
            }

            // When the callback fires while the description popup is active, it returns without
            // showing the result, and nothing in this method schedules it again.
            JScheduler.Instance.Schedule(2.0f, () =>
            {
                // 설명창이 켜진 상태면 기다린다.
                if (true == Popup_DescriptionItem.Root.activeSelf)
                {
                    return;
                }

                CloseAllPopups();
        
                Popup_Result.Root.SetActive(true);

                // 점수
                RectTransform[] childBtns = Popup_Result.Root.GetComponentsInChildren<RectTransform>();

                // The score label is found by its tag rather than through Popup_Result.Score. Only
                // the first tagged child is written; for example, Score 350 gives "+ 350".
                for (int i = 0; i < childBtns.Length; ++i)
                {
                    if (childBtns[i].CompareTag("PopupResult_Score"))
                    {
                        childBtns[i].GetComponent<Text>().text = $"+ {DhoNetDataCenter.Score}";
                        break;
                    }
                }

                DhoGameSound.PlayEffect_PopupResult();
                // The level is paused after the popup is shown, so play stops behind the result.
                DhoScene_MainGame.Instance.PauseLevel();
            });
        }

        public void OnClickResult_Close()
        {
            Root.ChangeToLobby();
            Close();
        }

        /// <summary>
        /// The level change happens inside the fade callback. When OpenNextLevel returns false, the
        /// lobby opens with the stage popup instead.
        /// </summary>
        public void OnClickResult_NextLevel()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            JWindowManager.Instance.FadeOutIn(1.0f, () =>
            {
                DhoGameSound.PlayBGM_Stage(DhoNetDataCenter.Stage);

                if (!DhoScene_MainGame.Instance.OpenNextLevel())
                {
                    // 다음 레벨 진행 못하면 로비로 돌아간다.
                    OnClick_ToLobby();
                    DhoWindow_Lobby.Instance.OpenPopup(DhoWindow_Lobby.ePopupType.Stage);
                }
            });

            // Runs at once, before the fade callback, so the popup disappears as the fade begins.
            Popup_Result.Root.SetActive(false);
        }

        /// <summary>
        /// Same flow as OnClickRetry_Return: lobby first, then stage selection for the current
        /// stage.
        /// </summary>
        public void OnClickResult_Return()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            JWindowManager.Instance.FadeOutIn(1.0f, () =>
            {
                OnClick_ToLobby();
                DhoWindow_Lobby.Instance.OnClickStage_Select(DhoNetDataCenter.Stage);
            });
        }
        #endregion

        // 가이드 버튼클릭(각 모드에서 스크립트로 구현)
        public void HintButtonClick()
        {
            DhoGameSound.PlayEffect_HintButtonClick();
            // GetComponentInChildren returns the first active DhoStageGameScreen under the scene
            // object in hierarchy order, so with several screens only that one receives the hint.
            DhoScene_MainGame.Instance.gameObject.GetComponentInChildren<DhoStageGameScreen>().HintButtonClick();
        }

        #region 일시정지
        /// <summary>
        /// Pauses the level before showing the popup; OnClickPause_Close resumes it before hiding
        /// the popup.
        /// </summary>
        public void OnClickPause_Open()
        {
            DhoGameSound.PlayEffect_PopupInGameTopUIButton();

            DhoScene_MainGame.Instance.PauseLevel();
            Popup_Pause.Root.SetActive(true);
        }

        public void OnClickPause_Close()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            DhoScene_MainGame.Instance.ResumeLevel();
            Popup_Pause.Root.SetActive(false);
        }

        public void OnClickPause_Retry()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            JWindowManager.Instance.FadeOutIn(1.0f, () =>
            {
                // The restart runs inside the FadeOutIn callback, between its fade out and fade
                // in.
                DhoScene_MainGame.Instance.RestartLevel();
            });
        }

        /// <summary>
        /// Goes to the lobby and then opens its stage-selection view, both inside the fade
        /// callback.
        /// </summary>
        public void OnClickPause_SelectStage()
        {
            JWindowManager.Instance.FadeOutIn(1.0f, () =>
            {
                OnClick_ToLobby();
                DhoWindow_Lobby.Instance.OnClick_StageSelection();
            });
        }
        #endregion

        #region 설명창
        public void OnClickDescriptionItem_Open(int itemKey)
        {
            DhoGameSound.PlayEffect_PopupDesc();
            
            // PauseLevel is called when a popup opens and ResumeLevel when it closes. The
            // description, pause and result popups all follow this pattern.
            DhoScene_MainGame.Instance.PauseLevel(); // 설명창 누르면서 아이템 찾는 버그 수정

            // Content is filled before the root is activated, so the popup never appears with the
            // previous item's data.
            SetDescriptionItemInfo(itemKey);    // 아이템의 멤버 정보를 띄운다.
            Popup_DescriptionItem.Root.SetActive(true);
        }

        /// <summary>
        /// Resumes play, then hides both the Nutrition and Normal panels under child 1, so the next
        /// SetDescriptionItemInfo call activates only the one it needs. A missing panel name makes
        /// FindObjectInChildrenWithName return null, and the following SetActive throws.
        /// </summary>
        public void OnClickDescriptionItem_Close()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            DhoScene_MainGame.Instance.ResumeLevel();

            Popup_DescriptionItem.Root.SetActive(false);
            
            Transform panel1 = Popup_DescriptionItem.Root.transform.GetChild(1);
            
            Transform childbtn = FindObjectInChildrenWithName(panel1.GetComponentsInChildren<Transform>(true), "Nutrition");
            childbtn.gameObject.SetActive(false);

            childbtn = FindObjectInChildrenWithName(panel1.GetComponentsInChildren<Transform>(true), "Normal");
            childbtn.gameObject.SetActive(false);
            Popup_DescriptionItem.ClickBlock.SetActive(false);

            // This close handler is the only place in this class that checks for a clear, so the
            // result appears after the player dismisses the description.
            if (StageGameMode.CheckGameClear())
            {
                // The timer is truncated before it is zeroed; for example, 87.9 s becomes 87 for
                // StarCount. Zeroing makes the header show 00:00.
                var playingTime = (int)DhoNetDataCenter.GameTimer;

                DhoNetDataCenter.GameTimer = 0.0f;

                OpenResultPopup();

                // Set after OpenResultPopup has scheduled its callback. From here on, the guard in
                // OpenResultPopup blocks further calls.
                DhoNetDataCenter.GameState = eGameState.Result;

                // Guests skip server reporting. StageClear gets the 1-based stage and level, while
                // CheckNewRecord gets zero-based indices: stage 3, level 2 is passed as (2, 1).
                if ( !NetworkManager.isGuestLogin )
                {
                    NetworkManager.StageClear(0, DhoNetDataCenter.Stage, DhoNetDataCenter.GameLevel);
                    StarDataManager.Instance.CheckNewRecord(0, DhoNetDataCenter.Stage - 1, DhoNetDataCenter.GameLevel - 1, DhoNetDataCenter.StarCount(playingTime));
                }
            }
        }

        /// <summary>
        /// Fills the popup from the item table. Stage 1 uses the Nutrition panel and every other
        /// stage uses the Normal panel, and each direct child is matched by its name. An unknown
        /// key logs an error and returns with the old content, though the caller still shows the
        /// popup.
        /// </summary>
        public void SetDescriptionItemInfo(int itemKey)
        {
            Transform panel1 = Popup_DescriptionItem.Root.transform.GetChild(1);

            DhoDataInfo_Item info = DhoDataInfoManager.FindItem(itemKey);
            if (info == null)
            {
                Debug.LogError($"DhoWindow_MainGame::SetDescriptionItemInfo - [ItemKey: {itemKey}]");
                return;
            }

            // Both panels are searched with includeInactive true, because
            // OnClickDescriptionItem_Close leaves them inactive.
            Transform childbtn;
            if (DhoNetDataCenter.Stage == 1)
            {
                childbtn = FindObjectInChildrenWithName(panel1.GetComponentsInChildren<Transform>(true), "Nutrition");
            }
            else
            {
                childbtn = FindObjectInChildrenWithName(panel1.GetComponentsInChildren<Transform>(true), "Normal");
            }

            foreach (Transform child in childbtn)
            {
                // Panel_Item
                if (child.name.CompareTo("IconPanel") == 0)
                {
                    // Child 0 (the level icon) starts visible and child 1 (the real image) hidden;
                    // OnClick_ChangeImage swaps them.
                    child.GetChild(0).gameObject.SetActive(true);
                    child.GetChild(1).gameObject.SetActive(false);
                    // Panel_Item_Bg
                    var gameLevelImageString = $"01. Gui/02. Icons/{DhoNetDataCenter.Stage:00}. Stage{DhoNetDataCenter.Stage:00}/{DhoNetDataCenter.GameLevel:00}. GameLevel{DhoNetDataCenter.Stage:00}-{DhoNetDataCenter.GameLevel:00}/{info.NameEn}";
                    var realImageString = $"01. Gui/02. Icons/{DhoNetDataCenter.Stage:00}. Stage{DhoNetDataCenter.Stage:00}/{DhoNetDataCenter.GameLevel:00}. GameLevel{DhoNetDataCenter.Stage:00}-{DhoNetDataCenter.GameLevel:00}/{info.RealImage}";
                    // For Stage 3, GameLevel 2 and NameEn "Apple", the path is "01. Gui/02.
                    // Icons/03. Stage03/02. GameLevel03-02/Apple". Resources.Load returns null for
                    // a missing asset, which leaves the Image with no sprite.
                    child.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(gameLevelImageString);
                    child.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(realImageString);
                }
                else if (child.name.CompareTo("DescriptionPanel") == 0)
                {
                    //가운데 스페이스바 때문에 줄바뀜이 되는걸 방지하기 위해 유니코드 형식 문자열로 사용
                    var descFix = info.Desc.Replace(' ', '\u00A0');
                    // Text
                    child.GetChild(0).GetComponent<Text>().text = descFix;
                }
                else if (child.name.CompareTo("ItemNamePanel") == 0)
                {
                    // Item Name Text
                    child.GetChild(0).GetComponent<Text>().text = info.NameKR;
                } 
                else if (child.name.CompareTo("NutritionPanel") == 0 && DhoNetDataCenter.Stage == 1)
                {
                    // Each child panel i shows Params[i], so Params must have at least as many
                    // entries as the panel has children, or indexing throws.
                    for (int i = 0; i < child.childCount; i++)
                    {
                        child.GetChild(i) // paramsPanel
                             .GetChild(0) // textMask 
                             .GetChild(0) // desc
                             .GetComponent<Text>().text = info.Params[i].ToString();
                    }
                }
            }
            // Activated only after all its children are filled.
            childbtn.gameObject.SetActive( true );
        }

        /// <summary>
        /// Only valid while the mode object is a DhoStageGameMode_ColorPalette. For any other mode
        /// the as-cast gives null and the assignment throws NullReferenceException.
        /// </summary>
        public void OnClick_ColorPalette(int colorType)
        {
            Debug.Log($"OnClick_ColorPalette:{(eColorType)colorType}");

            (StageGameMode as DhoStageGameMode_ColorPalette).CurrentColorType = (eColorType)colorType;
        }
        #endregion

        #endregion

        #region 슬롯 제어화면
        /// <summary>
        /// Called from InitGameMode after CurrentMode is set; both steps search under that root.
        /// </summary>
        private void InitUI()
        {
            // 슬롯 추가
            AddSlot();

            // 게임 스타트UI 업데이트
            ShowPanelObjectListCountNumber();
        }

        /// <summary>
        /// Dictionary의 값에 따라 해당 슬롯 생성
        /// </summary>
        private void AddSlot()
        {
            // Dictionary<오브젝트, ...>
            var toFindObjectsMaxCount = StageGameMode.GameMode.CompareTo(eGameMode.DualScreen) == 0 ? StageGameLevel.StageGameScreens[1].ToFindObjectsMaxCount : StageGameScreen.ToFindObjectsMaxCount;

            // Interactive and Normal put slots straight into the scroll list. Other modes park
            // them under WaitIcons, and ManageItemSlot moves each one into the scroll list when it
            // is first found.
            Transform parent;

            if (StageGameMode.GameMode.CompareTo(eGameMode.Interactive) == 0 || StageGameMode.GameMode.CompareTo(eGameMode.Normal) == 0) 
            {
                parent = GameModeWindow.CurrentMode.GetComponentInChildren<ScrollRect>().content;
            }
            else
            {
                parent = FindObjectInChildrenWithName(GameModeWindow.CurrentMode.GetComponentsInChildren<Transform>(true), "WaitIcons");
            }

            // A parent that already has children is left alone, which stops a second call from
            // duplicating slots.
            if (0 != parent.childCount)
            {
                return;
            }

            // One slot per dictionary entry: the key is the stage object's name and the value is
            // how many must be found.
            foreach (var item in toFindObjectsMaxCount)
            {
                CreateSlot(item, parent);
            }
        }
        /// <summary>
        /// Instantiates the slot prefab and names it after the key, because ManageItemSlot finds
        /// slots by name. It also looks up the item through the stage object of the same name.
        /// </summary>
        private void CreateSlot(KeyValuePair<string, int> item, Transform parent)
        {
            string gameLevelImageString = $"01. Gui/02. Icons/{DhoNetDataCenter.Stage:00}. Stage{DhoNetDataCenter.Stage:00}/{DhoNetDataCenter.GameLevel:00}. GameLevel{DhoNetDataCenter.Stage:00}-{DhoNetDataCenter.GameLevel:00}/{item.Key}";
            GameObject go       = Resources.Load("01. Gui/ToFindSlot") as GameObject;
            Transform child     = Instantiate(go, go.transform.position, Quaternion.identity).transform;

            child.name          = item.Key;

            DhoDataInfo_Item info = DhoDataInfoManager.FindItem(FindStageObject(child.name).ItemKey);

            // Index 1 in depth-first order, which counts the prefab root's own Image if it has
            // one.
            child.GetComponentsInChildren<Image>()[1].sprite = Resources.Load<Sprite>(gameLevelImageString);

            if (StageGameMode.GameMode.CompareTo(eGameMode.Match) == 0)
            {
                child.GetComponentInChildren<Text>().gameObject.SetActive(false);
            }
            else
            {
                // For a value of 3 this shows a red "0" followed by "/3". Match mode hides the
                // counter instead.
                child.GetComponentInChildren<Text>().text = $"<color=#FF0000>0</color>/{item.Value}";
            }

            // NameKR
            child.Find("NameKR").GetComponentInChildren<Text>().text = info.NameKR;
            // SetParent keeps the world position by default, so the layout of the target parent is
            // what places the slot.
            child.SetParent(parent.transform);
        }
        /// <summary>
        /// Linear search by exact object name over screen 1 in DualScreen mode and screen 0
        /// otherwise; the first match wins.
        /// </summary>
        private DhoStageObject FindStageObject(string slotName)
        {
            DhoStageObject[] stageObject = null;

            // 임시코드 
            if (StageGameMode.GameMode == eGameMode.DualScreen)
            {
                stageObject = StageGameLevel.StageGameScreens[1].gameObject.GetComponentsInChildren<DhoStageObject>();
            }
            else
            {
                stageObject = StageGameScreen.gameObject.GetComponentsInChildren<DhoStageObject>();
            }

            for (int i = 0; i < stageObject.Length; i++)
            {
                if (slotName == stageObject[i].name)
                {
                    return stageObject[i];
                }
            }
            return new DhoStageObject();
        }

        /// <summary>
        /// Sets the starting remaining count. DualScreen uses the length of screen 1's
        /// ToFindObjects, other modes use screen 0's, and Match counts only entries whose required
        /// count is exactly 2. For example, {A:2, B:1, C:2} gives 2.
        /// </summary>
        private void ShowPanelObjectListCountNumber()
        {
            // Searches active objects only, so Panel_ObjectList must be active when this runs.
            Transform panelObjectList = FindObjectInChildrenWithName(GameModeWindow.CurrentMode.GetComponentsInChildren<Transform>(), "Panel_ObjectList");
            Text panelObjectListCountText = panelObjectList.GetChild(0).GetComponentInChildren<Text>();

            if (StageGameMode.GameMode.CompareTo(eGameMode.DualScreen) == 0)
            {
                _findObjectCount = StageGameLevel.StageGameScreens[1].ToFindObjects.Length;

                panelObjectListCountText.text = _findObjectCount.ToString();
            }
            else if (StageGameMode.GameMode.CompareTo(eGameMode.Match) == 0)
            {
                int count = 0;
                foreach (var item in StageGameScreen.ToFindObjectsMaxCount)
                {
                    if (item.Value == 2)
                    {
                        count++;
                    }
                }

                _findObjectCount = count;
                panelObjectListCountText.text = count.ToString();
            }
            else
            {
                _findObjectCount = StageGameScreen.ToFindObjects.Length;
                panelObjectListCountText.text = _findObjectCount.ToString();
            }
            if (StageGameMode.GameMode.CompareTo(eGameMode.Interactive) == 0)
            {
                // In Interactive mode, the second label shows how many children sit under
                // InteractiveObjects inside the level's first child.
                Transform interactiveObjectsParent = FindObjectInChildrenWithName(StageGameLevel.transform.GetChild(0).GetComponentsInChildren<Transform>(), "InteractiveObjects");
                panelObjectList.GetChild(1).GetComponentInChildren<Text>().text = interactiveObjectsParent.childCount.ToString(); 
            }
        }

        /// <summary>
        /// 슬롯 제어
        /// </summary>
        /// <param name="itemName"> 현재 찾은 오브젝트 </param>
        public void ManageItemSlot(string itemName)
        {
            // DualScreen counts live on screen 1; the slots are always looked up in CurrentMode's
            // scroll list.
            var stageGameScreen = StageGameScreen;
            if (StageGameMode.GameMode == eGameMode.DualScreen)
            {
                stageGameScreen = StageGameLevel.StageGameScreens[1];
            }

            var toFindObjectsCurCount   = stageGameScreen.ToFindObjectsCurCount;
            var toFindObjectsMaxCount   = stageGameScreen.ToFindObjectsMaxCount;
            var toFindObjectSlotParent  = GameModeWindow.CurrentMode.GetComponentInChildren<ScrollRect>().content;

            // 찾은 갯수 차감
            ReduceFindObjectCount();

            // The dictionary indexer throws KeyNotFoundException for a name not listed for the
            // screen.
            toFindObjectsCurCount[itemName] += 1;

            // While the new count is within the maximum, the count turns blue. Non-list modes also
            // move the slot from WaitIcons into the scroll list. With a maximum of 3, the first
            // find shows "1/3".
            if ((toFindObjectsCurCount[itemName])
                <= (toFindObjectsMaxCount[itemName]))
            {
                if (StageGameMode.GameMode.CompareTo(eGameMode.Interactive) == 0 ||
                    StageGameMode.GameMode.CompareTo(eGameMode.Normal) == 0)
                {
                    foreach (Transform child in toFindObjectSlotParent)
                    {
                        if (child.name.CompareTo(itemName) == 0)
                        {
                            child.GetComponentInChildren<Text>().text =
                            $"<color=#0000FF>{toFindObjectsCurCount[itemName]}</color>/{toFindObjectsMaxCount[itemName]}";
                        }
                    }
                }
                else
                {
                    foreach (Transform child in FindObjectInChildrenWithName(GameModeWindow.CurrentMode.GetComponentsInChildren<Transform>(true), "WaitIcons"))
                    {
                        if (child.name.CompareTo(itemName) == 0)
                        {
                            child.GetComponentInChildren<Text>(true).text = $"<color=#0000FF>{toFindObjectsCurCount[itemName]}</color>/{toFindObjectsMaxCount[itemName]}";
                            child.SetParent(toFindObjectSlotParent);
                        }
                    }
                }
            }

            // Reaching the maximum clamps the count, turns it black and activates the slot's third
            // child. With a maximum of 2, the second find runs both blocks and ends at "2/2"; any
            // later find is clamped back to 2.
            if ((toFindObjectsCurCount[itemName])
                >= (toFindObjectsMaxCount[itemName]))
            {
                toFindObjectsCurCount[itemName] = toFindObjectsMaxCount[itemName];

                foreach (Transform child in toFindObjectSlotParent)
                {
                    if (child.name.CompareTo(itemName) == 0)
                    {
                        child.GetComponentInChildren<Text>(true).text = $"<color=#000000>{toFindObjectsCurCount[itemName]}</color>/{toFindObjectsMaxCount[itemName]}";
                        child.GetChild(2).gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing before a level exists. CompareTo on the enum compares underlying values, so
        /// WaitIcons is cleared for every mode declared after Interactive in eGameMode.
        /// </summary>
        private void ClearSlot()
        {
            if (StageGameLevel == null)
            {
                return;
            }
                    
            var childTrf                = GameModeWindow.CurrentMode.GetComponentInChildren<ScrollRect>().content;

            if (StageGameMode.GameMode.CompareTo(eGameMode.Interactive) > 0)
            {
                Transform parent = FindObjectInChildrenWithName(GameModeWindow.CurrentMode.GetComponentsInChildren<Transform>(true), "WaitIcons");
                if (0 != parent.childCount)
                {
                    foreach (Transform child in parent)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            // Resets the current counts before the slots are destroyed; the actual destruction
            // happens at the end of the frame.
            ResetToFindObjectsCurCount();
            foreach (Transform child in childTrf)
            {
                Destroy(child.gameObject);
            }
        }
        private void ResetToFindObjectsCurCount()
        {
            // Keys are copied to a list first, so writing values does not change the dictionary
            // while its key collection is being enumerated. Only screen 0's counts are touched.
            List<string> keyList = new List<string>(StageGameScreen.ToFindObjectsCurCount.Keys);
            foreach (var key in keyList)
                StageGameScreen.ToFindObjectsCurCount[key] = 0;
        }

        private void ReduceFindObjectCount()
        {
            Transform panelObjectList = FindObjectInChildrenWithName(GameModeWindow.CurrentMode.GetComponentsInChildren<Transform>(), "Panel_ObjectList");
            Text panelObjectListCountText = panelObjectList.GetChild(0).GetComponentInChildren<Text>();

            // Pre-decrement updates the field and the label together; for example, a count of 5
            // becomes 4 and shows "4".
            panelObjectListCountText.text = (--_findObjectCount).ToString();
        }
        #endregion

        #region 인터랙티브 관련
        /// <summary>
        /// Finds the entry named like obj in the interactives panel (child 0 of child 0) and tints
        /// it opaque white, so the sprite shows in its own colours.
        /// </summary>
        public void ChangeColorInteractiveUIOfTexture(GameObject obj)
        {
            Transform panelInteractives = Popup_Interactives.Root.transform.GetChild(0).GetChild(0);
            foreach (Transform child in panelInteractives)
            {
                if (child.name.CompareTo(obj.name) == 0)
                {
                    child.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
        }

        public void OnClick_OpenInteractiveCountBtn()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            Transform parentTrf         = FindObjectInChildrenWithName(transform.GetComponentsInChildren<Transform>(), "Popups");
            // includeInactive is true here so the popup is found while hidden. The "Popups" search
            // above covers active objects only, so that parent must be active.
            Transform popTrf            = FindObjectInChildrenWithName(parentTrf.GetComponentsInChildren<Transform>(true), "PopUp_InteractivesUI");

            popTrf.gameObject.SetActive(true);
        }

        public void OnClick_CloseInteractiveCountBtn()
        {
            DhoGameSound.PlayEffect_ButtonClick();

            Transform parentTrf         = FindObjectInChildrenWithName(transform.GetComponentsInChildren<Transform>(), "Popups");
            // Searches active objects only, which finds the popup because it is open when this
            // button is clicked.
            Transform popTrf            = FindObjectInChildrenWithName(parentTrf.GetComponentsInChildren<Transform>(), "PopUp_InteractivesUI");
            popTrf.gameObject.SetActive(false);
        }

        /// <summary>
        /// 인터랙티브에서 이미지 전환 버튼 액션함수.
        /// </summary>
        /// <param name="IconPanel"> 이미지 패널 </param>
        public void OnClick_ChangeImage(GameObject IconPanel)
        {
            // Toggles the given panel and flips the parent's first child. If IconPanel is child 1,
            // the two images swap. If IconPanel is itself child 0, both toggles act on the same
            // object and cancel out.
            IconPanel.SetActive(!IconPanel.activeSelf);
            IconPanel.transform.parent.GetChild(0).gameObject.SetActive(!IconPanel.transform.parent.GetChild(0).gameObject.activeSelf);
        }
        #endregion

        #region 유틸함수
        /// <summary>
        /// Returns the first element whose name compares equal, or null when none does. Callers use
        /// the result directly, so a missing name throws NullReferenceException.
        /// </summary>
        public Transform FindObjectInChildrenWithName(Transform[] list, string name)
        {
            foreach (Transform item in list)
            {
                if (item.name.CompareTo(name) == 0)
                {
                    return item;
                }
            }

            return null;
        }
        #endregion

        #region 
        /// <summary>
        /// 카메라 초기화 버튼 액션함수
        /// </summary>
        public void OnClick_CameraReset()
        {
            for (int i = 0; i < StageGameLevel.StageGameScreens.Length; ++i)
            {
                // Unity's object truthiness also treats a destroyed controller as absent, so such
                // screens are skipped.
                if (StageGameLevel.StageGameScreens[i].CameraController)
                {
                    StageGameLevel.StageGameScreens[i].CameraController.ResetCamera();
                }
            }
        }

        public void OnValueChanged_CameraZoomInOut()
        {
            for (int i = 0; i < StageGameLevel.StageGameScreens.Length; ++i)
            {
                if (StageGameLevel.StageGameScreens[i].CameraController)
                {
                    // The distance written is taken from the controller found under the screen by
                    // GetComponentInChildren.
                    var camCtrl = StageGameLevel.StageGameScreens[i].GetComponentInChildren<DhoCameraController>();
                    camCtrl.Setting.Distance = ZoomSlider.Slider.value;

                    if (camCtrl.SmoothTarget)
                    {
                        var position = camCtrl.SmoothTarget.position;
                        // The camera is placed at once rather than on the next smoothing step:
                        // target plus rotation times (0, 0, -distance). With distance 10, identity
                        // rotation and target (0, 0, 0), the camera moves to (0, 0, -10).
                        var offset = camCtrl.transform.rotation * new Vector3(0.0f, 0.0f, -camCtrl.Setting.Distance);
                        var cameraPosition = offset + position;
                        camCtrl.transform.position = cameraPosition;
                    }
                }
            }
        }
        #endregion
    }
}
