/*
 * Drives the lobby through its button handlers and, after each call, checks which of six popup
 * roots is active, which scene objects are enabled, and the music and level values left in
 * DhoNetDataCenter. Every test begins with StartGame. The popup checks rely on at most one popup
 * being open at a time. The last test advances simulated time with Player.RunSeconds to follow the
 * fade into the main game scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Zensator.DinoHiddenObject;

namespace Zensator.Tests
{
    public class LobbyTests : GameTestBase
    {
        /// <summary>
        /// The array is rebuilt on every read, so it always holds the current Lobby's popup roots;
        /// every use scans all six, so their order does not matter.
        /// </summary>
        GameObject[] Popups => new[] { Lobby.LoginPopup.Root, Lobby.SignUpPopup.Root, Lobby.StagePopup.Root, Lobby.LevelPopup.Root, Lobby.RankPopup.Root, Lobby.InfoPopup.Root };

        /// <summary>
        /// Single throws when no popup or more than one popup is active, so each assertion that
        /// uses this property also checks that exactly one popup is open.
        /// </summary>
        GameObject OpenPopup => Popups.Single(p => p.activeSelf);

        [Fact]
        public void Start_OpensTheLobbyWithItsMusicAndNoPopup()
        {
            StartGame();

            Assert.True(Active(DhoRoot.Instance.Scene_Lobby.gameObject));
            Assert.False(Active(DhoRoot.Instance.Scene_MainGame.gameObject));
            Assert.True(Active(Lobby.gameObject));
            Assert.All(Popups, p => Assert.False(p.activeSelf));
            Assert.Equal("Sounds/Lobby", Bgm);
        }

        [Fact]
        public void Login_SignsInAndShowsTheLoginPopup_AStageInTheUrlGoesToItsLevels()
        {
            // Cleared first, so the assertion after the open shows that opening the login popup
            // performed the sign-in.
            NetworkManager.isLogin = false;
            StartGame();
            Lobby.OnClickLogin_Open();
            Assert.True(NetworkManager.isLogin);
            Assert.Same(Lobby.LoginPopup.Root, OpenPopup);
            Lobby.OnClickLogin_Close();
            Assert.DoesNotContain(Popups, p => p.activeSelf);

            Player.Reset();
            // The query string carries stage=2, so after the restart the login open goes straight
            // to the level popup and sets DhoNetDataCenter.Stage to 2.
            Player.SetAbsoluteURL("http://localhost/play?user=3&stage=2");
            StartGame();
            Lobby.OnClickLogin_Open();
            Assert.Same(Lobby.LevelPopup.Root, OpenPopup);
            Assert.Equal(2, DhoNetDataCenter.Stage);
            // Only the first open uses it.
            Lobby.OnClickLogin_Open();
            Assert.Same(Lobby.LoginPopup.Root, OpenPopup);
        }

        [Fact]
        public void LobbyButtons_ShowWhatTheyName_ExitQuits()
        {
            StartGame();
            Lobby.OnClick_StageSelection();
            Assert.Same(Lobby.StagePopup.Root, OpenPopup);
            // Selecting stage 1 replaces the stage popup with the level popup. Closing the level
            // popup returns to the stage popup, and closing that falls back to the login popup.
            Lobby.OnClickStage_Select(1);
            Assert.Same(Lobby.LevelPopup.Root, OpenPopup);
            Lobby.OnClickLevel_Close();
            Assert.Same(Lobby.StagePopup.Root, OpenPopup);
            Lobby.OnClickStage_Close();
            Assert.Same(Lobby.LoginPopup.Root, OpenPopup);
            Lobby.OnClickInfo_Open();
            Assert.Same(Lobby.InfoPopup.Root, OpenPopup);
            Lobby.OnClickRank_Open();
            Assert.Same(Lobby.RankPopup.Root, OpenPopup);
            Lobby.OnClickRank_Close();
            Assert.Same(Lobby.LoginPopup.Root, OpenPopup);
            Lobby.OnClick_ClosePopup();
            Assert.DoesNotContain(Popups, p => p.activeSelf);
            // Deactivating the lobby window also deactivates the Lobby object. It is switched back
            // on before the exit button is pressed.
            DhoRoot.Instance.Scene_Lobby.WindowActive(false);
            Assert.False(Lobby.gameObject.activeSelf);
            DhoRoot.Instance.Scene_Lobby.WindowActive(true);

            Lobby.OnClick_Exit();
            Assert.True(Player.QuitRequested);
        }

        [Fact]
        public void LevelSelect_FadesAndOpensTheMainGameScene()
        {
            StartGame();
            Lobby.OnClickStage_Select(1);
            Lobby.OnClickLevel_Select(1);

            // At 0.25 s the fade is partway through: the lobby scene is still active and the
            // FadeCover image's alpha is already above 0.4.
            Player.RunSeconds(0.25f);
            Assert.True(Active(DhoRoot.Instance.Scene_Lobby.gameObject));
            Assert.True(GameObject.Find("FadeCover").GetComponent<UnityEngine.UI.Image>().color.a > 0.4f);

            // After one second in total the scenes have switched, the level is set to 1, and the
            // FadeCover object is gone, so Find returns null.
            Player.RunSeconds(0.75f);
            Assert.False(Active(DhoRoot.Instance.Scene_Lobby.gameObject));
            Assert.False(Active(Lobby.gameObject));
            Assert.True(Active(DhoRoot.Instance.Scene_MainGame.gameObject));
            Assert.Equal(1, DhoNetDataCenter.GameLevel);
            Assert.Null(GameObject.Find("FadeCover"));
        }
    }
}
