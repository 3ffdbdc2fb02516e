/*
 * Base game-mode component: each frame it counts down the shared game timer and ends the round
 * when time runs out. It also turns a picked stage object into a find, with a HUD marker, a sound,
 * score and an item popup. Screens call OnObjectSelected on a click. Subclasses override GameMode
 * and the selection rules, and can reuse DoSomethingAfterObjectFound for the reward steps. The
 * timer and game state live in DhoNetDataCenter, so the countdown runs only while that state is
 * Playing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Zensator.DinoHiddenObject
{
    //게임 모드별 스크립트를 관리하는 베이스 스크립트
    public class DhoStageGameMode : DhoBaseObject
    {
        [System.Serializable]
        public class NSetting
        {
        }
        public NSetting Setting;

        #region props
        public DhoStageGameLevel StageGameLevel { get { return DhoStageGameLevel.Instance; } }

        // 기존 게임의 1 화면 쓰기 위함
        public DhoStageGameScreen StageGameScreen { get { return StageGameLevel.StageGameScreens[0]; } }
        public DhoStageGameScreen StageGameScreenRight { get { return StageGameLevel.StageGameScreens[1]; } }
        #endregion

        public virtual eGameMode GameMode { get; }
        public virtual void Awake()
        {
        }

        public virtual void OnEnable()
        {
            // Each time the component is enabled, the main window is told which mode is active,
            // using the GameMode value the subclass overrides.
            DhoWindow_MainGame.Instance.InitGameMode(GameMode);
        }
        public void OnDisable()
        {
        }

        public virtual void Update()
        {
            // Once the timer drops below zero the state moves to Result. CheckGameOver then stops
            // decrementing, so the retry popup opens only once.
            if (CheckGameOver())
            {
                DhoNetDataCenter.GameTimer = 0;
                DhoWindow_MainGame.Instance.OpenRetryPopup();
                DhoNetDataCenter.GameState = eGameState.Result;
            }
        }

        public virtual bool CheckGameClear()
        {
            // DualScreen checks the right screen's list, which in that mode holds every stage
            // object under the screens' parent.
            var objs = GameMode == eGameMode.DualScreen ? StageGameScreenRight.ToFindObjects : StageGameScreen.ToFindObjects;
            return objs.All(m => m.UserFound);
        }

        public virtual bool CheckGameOver()
        {
            if (DhoNetDataCenter.GameState == eGameState.Playing)
            {
                // Example: at 30 fps with 0.02 seconds left, one frame subtracts about 0.033 and
                // the round ends.
                DhoNetDataCenter.GameTimer -= Time.deltaTime;

                if (DhoNetDataCenter.GameTimer < 0)
                {
                    return true;
                }
            }
            return false;
        }

        //DhoStageGameScreen 의 PickStageObject 부분을 체크하는 함수
        public virtual bool OnObjectSelected(DhoStageObject selectedObject, int screenIndex)
        {
            bool result = false;

            if (selectedObject != null)
            {
                if (selectedObject.ToFindObject && !selectedObject.UserFound)
                {
                    selectedObject.OnUserFound();
                    result = true;
                }

            }

            if(result)
            {
                StageGameScreen.SetHeadUpDisplay(
                     result ? eHeadUpDisplayType.O : eHeadUpDisplayType.X, selectedObject);
                DhoGameSound.PlayEffect_FindItem();

                DoSomethingAfterObjectFound(selectedObject);
            }

            return result;
        }

        public virtual void DoSomethingAfterObjectFound(DhoStageObject obj)
        {
            // Each step uses a different key: the slot uses the object's name, the score uses its
            // Setting.Score, and the description uses its ItemKey.
            DhoWindow_MainGame.Instance.ManageItemSlot(obj.name);
            DhoWindow_MainGame.Instance.AddScore(obj.Setting.Score);
            DhoWindow_MainGame.Instance.Popup_DescriptionItem.ClickBlock.SetActive(true);
            // The description opens 0.8 seconds later, after the popup's ClickBlock has been
            // switched on.
            JScheduler.Instance.Schedule(0.8f, () =>
            {
                DhoWindow_MainGame.Instance.OnClickDescriptionItem_Open(obj.Setting.ItemKey);
            });
        }
    }
}
