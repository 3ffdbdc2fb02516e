/*
 * Plays level 1-1 in normal mode from opening to result. It checks the guide text, target slots
 * and counts, timer, scoring, description popup, hint highlighting, camera controls, pause, retry
 * and tutorials. The level waits in Pause until the first click, which hides the guide and starts
 * the 90-second timer. Score, state and timer are read from DhoNetDataCenter. Each find adds 10
 * points, so the four finds of 1-1 end in a result of + 40.
 */
using System.Linq;
using HighlightingSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator.DinoHiddenObject;

namespace Zensator.Tests
{
    public class NormalLevelTests : GameTestBase
    {
        /// <summary>
        /// The nutrition layout in the description popup's second child, which the apple's
        /// description fills in.
        /// </summary>
        Transform Description => Window.Popup_DescriptionItem.Root.transform.GetChild(1).Find("Nutrition");

        [Fact]
        public void Level_OpensWithGuideSlotsAndCount_FirstClickStartsTheTimer()
        {
            OpenLevel(1, 1);

            // These checks run before any input, while the level is still paused.
            Assert.Equal("보기를 통해 해당 물건 찾기!", Window.Popup_Guid.Root.GetComponent<Text>().text);
            Assert.Equal(new[] { "Apple", "Banana", "Carrot" }, Window.GameModeWindow.CurrentMode.GetComponentInChildren<ScrollRect>().content.Cast<Transform>().Select(t => t.name));
            Assert.Equal("<color=#FF0000>0</color>/2", SlotCount("Apple"));
            Assert.Equal("사과", Slot("Apple").Find("NameKR").GetComponentInChildren<Text>().text);
            // The object count of 4 totals all targets: two apples, one banana and one carrot.
            // That is also why the Apple slot counts to 2.
            Assert.Equal("4", ObjectCount);
            Assert.Equal("Sounds/Stage01", Bgm);
            Assert.Equal(eGameState.Pause, DhoNetDataCenter.GameState);
            // A second of waiting in Pause leaves the timer at its full 90 seconds.
            Player.RunSeconds(1f);
            Assert.Equal(90f, DhoNetDataCenter.GameTimer);

            // The first click starts play. Within 0.2 s the guide is gone, and one more second
            // takes about a second off the timer, giving 88.5 to 89.2.
            Click(new Vector3(5, 5));
            Player.RunSeconds(0.2f);
            Assert.False(Window.Popup_Guid.Root.activeSelf);
            Assert.Equal(eGameState.Playing, DhoNetDataCenter.GameState);
            Player.RunSeconds(1f);
            Assert.InRange(DhoNetDataCenter.GameTimer, 88.5f, 89.2f);
        }

        [Fact]
        public void FindingEveryTarget_CountsScoresDescribesAndEndsInTheResult()
        {
            StartPlaying(1, 1);
            NetworkManager.isGuestLogin = false;
            var apples = Objects("Apple");
            // A screen switched off and on again keeps its HUDs.
            Screen().gameObject.SetActive(false);
            Screen().gameObject.SetActive(true);
            Player.RunFrame();

            // A find hides the tapped object, shows the O HUD, adds 10 points, sets the slot to 1
            // of 2 and drops the object count from 4 to 3.
            Tap(apples[0]);
            Assert.False(apples[0].gameObject.activeSelf);
            var hud = Screen().GetHeadUpDisplay(eHeadUpDisplayType.O);
            Assert.True(hud && hud.gameObject.activeSelf);
            Assert.Equal(10, DhoNetDataCenter.Score);
            Assert.Equal("<color=#0000FF>1</color>/2", SlotCount("Apple"));
            Assert.Equal("3", ObjectCount);

            // The description popup opens between 0.75 and 0.85 s after the find, and the game
            // stays paused while it is open.
            Player.RunSeconds(0.75f);
            Assert.False(Window.Popup_DescriptionItem.Root.activeSelf);
            Player.RunSeconds(0.1f);
            Assert.True(Window.Popup_DescriptionItem.Root.activeSelf);
            Assert.Equal("사과", Description.Find("ItemNamePanel").GetComponentInChildren<Text>().text);
            // The words in this text are joined by non-breaking spaces (U+00A0), which the
            // expected string must match exactly.
            Assert.Equal("아삭하고\u00A0달콤한\u00A0빨간\u00A0과일이에요.", Description.Find("DescriptionPanel").GetComponentInChildren<Text>().text);
            Assert.Equal(new[] { "52", "14", "0.3" }, Description.Find("NutritionPanel").GetComponentsInChildren<Text>().Select(t => t.text));
            Assert.Equal(eGameState.Pause, DhoNetDataCenter.GameState);
            Transform icons = Description.Find("IconPanel");
            // Choosing the second icon deactivates the first one and activates the chosen one.
            Window.OnClick_ChangeImage(icons.GetChild(1).gameObject);
            Assert.False(icons.GetChild(0).gameObject.activeSelf);
            Assert.True(icons.GetChild(1).gameObject.activeSelf);

            // Closing the description resumes play.
            Window.OnClickDescriptionItem_Close();
            Assert.Equal(eGameState.Playing, DhoNetDataCenter.GameState);
            Assert.False(Window.Popup_DescriptionItem.Root.activeSelf);

            // A non-target changes nothing.
            Tap(Objects("Rock")[0]);
            Player.RunSeconds(1f);
            Assert.Equal(10, DhoNetDataCenter.Score);
            Assert.False(Window.Popup_DescriptionItem.Root.activeSelf);

            // Finds the remaining three targets, closing each description after a second so that
            // the next tap lands during play.
            foreach (var obj in new[] { apples[1], Objects("Banana")[0], Objects("Carrot")[0] })
            {
                Tap(obj);
                Player.RunSeconds(1f);
                Window.OnClickDescriptionItem_Close();
            }
            // With both apples found, the slot reads 2 of 2 and its third child becomes active.
            Assert.Equal("<color=#000000>2</color>/2", SlotCount("Apple"));
            Assert.True(Slot("Apple").GetChild(2).gameObject.activeSelf);
            // isGuestLogin was set to false at the start of this test; finding the last target
            // then logs the StageClear line for 1-1.
            Assert.Contains("[NetworkManager] StageClear 1-1", Player.Logs);
            // The clear recorded three stars; a lower count neither beats nor replaces them.
            Assert.False(StarDataManager.Instance.CheckNewRecord(0, 0, 0, 2));
            Assert.False(StarDataManager.Instance.CheckNewRecord(0, 0, 0, 3));
            // The state changes to Result at once, but the result popup appears only 1.9 to 2.1 s
            // later, showing + 40 for four finds at 10 points each.
            Assert.Equal(eGameState.Result, DhoNetDataCenter.GameState);

            Player.RunSeconds(1.9f);
            Assert.False(Window.Popup_Result.Root.activeSelf);
            Player.RunSeconds(0.2f);
            Assert.True(Window.Popup_Result.Root.activeSelf);
            Assert.Equal("+ 40", Window.Popup_Result.Score.text);
        }

        [Fact]
        public void Result_ReturnAndCloseGoBackToTheLobby()
        {
            OpenLevel(1, 1);
            // Return from the result goes back to the lobby's level popup and turns off the main
            // game scene.
            Window.OnClickResult_Return();
            Player.RunSeconds(1f);
            Assert.True(Active(Lobby.LevelPopup.Root));
            Assert.False(Active(DhoRoot.Instance.Scene_MainGame.gameObject));

            // Selecting level 1 again reopens the game. Close on the result then shows the lobby,
            // and one frame later the window is hidden.
            Lobby.OnClickLevel_Select(1);
            Player.RunSeconds(1f);
            Window.OnClickResult_Close();
            Player.RunFrame();
            Assert.True(Active(Lobby.gameObject));
            Assert.False(Active(Window.gameObject));
        }

        [Fact]
        public void TimeOut_OpensRetry_RetryRestarts_ReturnGoesToTheLevels()
        {
            StartPlaying(1, 1);
            Tap(Objects("Banana")[0]);
            Player.RunSeconds(1f);
            Window.OnClickDescriptionItem_Close();
            // After one find and its description, the timer would be close to 89, but after F1 it
            // reads 78 to 79.5, so F1 takes about ten seconds off.
            Player.PressKey(KeyCode.F1);
            Player.RunFrame();
            Assert.InRange(DhoNetDataCenter.GameTimer, 78f, 79.5f);

            // 80 seconds is longer than the time left. The timer stops at exactly 0, and the retry
            // popup opens in the Result state.
            Player.RunSeconds(80f, 0.5f);
            Assert.True(Window.Popup_Retry.Root.activeSelf);
            Assert.Equal(eGameState.Result, DhoNetDataCenter.GameState);
            Assert.Equal(0f, DhoNetDataCenter.GameTimer);

            // Retry restores the full 90 seconds, resets the score to 0 and reactivates the banana
            // that was found.
            Window.OnClickRetry_Retry();
            Player.RunSeconds(1f);
            Assert.False(Window.Popup_Retry.Root.activeSelf);
            Assert.Equal(90f, DhoNetDataCenter.GameTimer);
            Assert.Equal(0, DhoNetDataCenter.Score);
            Assert.True(Objects("Banana")[0].gameObject.activeSelf);

            // Return from the retry popup goes back to the lobby's level popup.
            Window.OnClickRetry_Return();
            Player.RunSeconds(1f);
            Assert.True(Active(Lobby.LevelPopup.Root));
        }

        [Fact]
        public void PausePopup_FreezesAndResumes_RetryRestarts_SelectStageGoesToTheLobby()
        {
            StartPlaying(1, 1);
            // While paused, the timer holds still and taps find nothing.
            Window.OnClickPause_Open();
            float timer = DhoNetDataCenter.GameTimer;
            Player.RunSeconds(1f);
            Assert.True(Window.Popup_Pause.Root.activeSelf);
            Assert.Equal(timer, DhoNetDataCenter.GameTimer);
            Tap(Objects("Carrot")[0]);
            Assert.False(Objects("Carrot")[0].UserFound);
            Assert.Equal(0, DhoNetDataCenter.Score);

            Window.OnClickPause_Close();
            Player.RunSeconds(1f);
            Assert.False(Window.Popup_Pause.Root.activeSelf);
            // After resuming, a second of play takes more than 0.9 s off the timer.
            Assert.True(DhoNetDataCenter.GameTimer < timer - 0.9f);

            // The carrot is found, then Retry from the pause popup undoes it: the score is back to
            // 0 and the carrot is active again.
            Tap(Objects("Carrot")[0]);
            Window.OnClickPause_Retry();
            Player.RunSeconds(1f);
            Assert.Equal(0, DhoNetDataCenter.Score);
            Assert.True(Objects("Carrot")[0].gameObject.activeSelf);

            // Select Stage returns to the lobby's stage popup.
            Window.OnClickPause_SelectStage();
            Player.RunSeconds(1f);
            Assert.True(Active(Lobby.StagePopup.Root));
        }

        [Fact]
        public void Hint_HighlightsRemainingTargetsAndFadesOverFiveSeconds()
        {
            StartPlaying(1, 1);
            // A target without a Highlighter is passed over.
            UnityEngine.Object.Destroy(Objects("Apple")[0].GetComponent<Highlighter>());
            // Destroy takes effect at the end of the frame, so a frame is run before the hint
            // looks for highlighters.
            Player.RunFrame();
            // A hint turns on constant highlighting in full-alpha green for the targets still to
            // find and sets the screen's Hinting flag.
            Window.HintButtonClick();
            var highlighter = Objects("Carrot")[0].GetComponent<Highlighter>();
            Assert.True(highlighter.constant);
            Assert.Equal(new Color(0, 1, 0, 1), highlighter.constantColor);
            Assert.True(Screen().Hinting);

            // At 2.5 s the highlight is still visible, with alpha above 0.1. A second hint click
            // during the fade does not switch constant back on.
            Player.RunSeconds(2.5f);
            Assert.True(highlighter.constantColor.a > 0.1f);
            highlighter.constant = false;
            Window.HintButtonClick();
            Assert.False(highlighter.constant);

            // After 5.1 s in total, the alpha has reached exactly 0 and Hinting is cleared.
            Player.RunSeconds(2.6f);
            Assert.Equal(0f, highlighter.constantColor.a);
            Assert.False(Screen().Hinting);
        }

        [Fact]
        public void Camera_DragsRotateAndPan_ScrollZooms_ResetsAndFollowsTheSlider()
        {
            StartPlaying(1, 1);
            var controller = Screen().CameraController;
            Vector3 home = controller.transform.position;

            // A 100-pixel horizontal drag turns the camera to 15 degrees of yaw, checked to one
            // decimal place.
            Drag(new Vector3(600, 300), new Vector3(700, 300));
            Assert.Equal(15f, controller.transform.eulerAngles.y, 1);
            controller.ResetCamera();
            // The drag with the extra argument 1 moves the camera instead of rotating it, ending
            // more than 1 unit below its starting height.
            Drag(new Vector3(600, 300), new Vector3(600, 400), 1);
            Assert.True(controller.transform.position.y < home.y - 1f);

            // A scroll of 5 brings the distance to 3. A scroll of 100 stops at 0.5, the smallest
            // distance the controller allows.
            Player.Scroll(5);
            Player.RunFrame();
            Assert.Equal(3f, controller.Setting.Distance, 3);
            Player.Scroll(100);
            Player.RunFrame();
            Assert.Equal(0.5f, controller.Setting.Distance);

            // The Space key and the reset button both return the yaw to 0.
            Player.PressKey(KeyCode.Space);
            Player.RunFrame();
            Assert.Equal(0f, controller.transform.eulerAngles.y, 1);
            Drag(new Vector3(600, 300), new Vector3(700, 300));
            Window.OnClick_CameraReset();
            Assert.Equal(0f, controller.transform.eulerAngles.y, 1);

            // The slider value becomes the distance, and in the same call the camera is placed
            // that far from its SmoothTarget.
            Window.ZoomSlider.Slider.value = 2f;
            Window.OnValueChanged_CameraZoomInOut();
            Assert.Equal(2f, controller.Setting.Distance);
            Assert.Equal(2f, Vector3.Distance(controller.transform.position, controller.SmoothTarget.position), 3);
        }

        [Fact]
        public void Tutorials_ShowTheModesPagesFreezePlayAndClose()
        {
            StartPlaying(1, 1);
            // The normal-mode tutorial pauses the game while it is open.
            DhoWindow_StageTutorial.Instance.SetStageTutorial();
            var tutorial = DhoWindow_StageTutorial.Instance.GetComponentInChildren<DhoStageTutorial>();
            Assert.StartsWith("Tutorial_Normal", tutorial.name);
            Assert.Equal(eGameState.Pause, DhoNetDataCenter.GameState);

            // Sprites[0] marks the current page's dot and Sprites[1] marks the others.
            Sprite on = tutorial.CashingResourcese.Sprites[0], off = tutorial.CashingResourcese.Sprites[1];
            // There are three pages, and the third right-page move does not go past the last one.
            // One left-page move then lands on page two.
            tutorial.OnRightPage();
            tutorial.OnRightPage();
            tutorial.OnRightPage();
            Assert.Equal(new[] { false, false, true }, tutorial.Setting.Contants.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf));
            tutorial.OnLeftPage();
            Assert.Equal(new[] { off, on, off }, tutorial.Setting.Dots.GetComponentsInChildren<Image>().Select(i => i.sprite));

            // The tutorial object is gone one frame after Close, and play resumes.
            tutorial.Close();
            Player.RunFrame();
            Assert.Null(DhoWindow_StageTutorial.Instance.GetComponentInChildren<DhoStageTutorial>());
            Assert.Equal(eGameState.Playing, DhoNetDataCenter.GameState);

            // The lobby tutorial's object name starts with Tutorial_Lobby.
            DhoWindow_StageTutorial.Instance.LobbyGameTutorial();
            Assert.StartsWith("Tutorial_Lobby", DhoWindow_StageTutorial.Instance.GetComponentInChildren<DhoStageTutorial>().name);
        }
    }
}
