/*
 * Plays one level of each special game mode and checks what that mode adds to plain finding:
 * interactive props in 1-2, a patrolling actor with a speech bubble in 1-3, pair matching in 1-4,
 * two screens in 1-5, a silhouette material in 2-1 and a colour filter in 2-2. Input comes only
 * through window handlers, taps, clicks and simulated time. Results are read back from
 * DhoNetDataCenter, each screen's HUD objects and the targets' found flags. The last test chains
 * Next Level from 1-4 through 1-5 and back to the lobby.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zensator.DinoHiddenObject;

namespace Zensator.Tests
{
    public class ModeTests : GameTestBase
    {
        /// <summary>
        /// Reads the active flag of one HUD type on a screen. Screen 0 is the default; the
        /// dual-screen test passes 1 for the second screen.
        /// </summary>
        bool HudShown(eHeadUpDisplayType type, int screen = 0) => Screen(screen).GetHeadUpDisplay(type).gameObject.activeSelf;

        [Fact]
        public void Interactive_PropsOpenOnTapHoldTheirTargetsAndCloseByThemselves()
        {
            StartPlaying(1, 2);
            // The inventory list sits two levels below the popup root, and its children are named
            // after the props, Fridge first and then Box.
            Transform inventory = Window.Popup_Interactives.Root.transform.GetChild(0).GetChild(0);
            Assert.Equal(new[] { "Fridge", "Box" }, inventory.Cast<Transform>().Select(t => t.name));
            // The second child of the object-list panel shows the interactive count, 2 here,
            // matching the two props.
            Assert.Equal("2", Window.GameModeWindow.CurrentMode.transform.Find("Panel_ObjectList").GetChild(1).GetComponentInChildren<Text>().text);
            Window.OnClick_OpenInteractiveCountBtn();
            Assert.True(Window.Popup_Interactives.Root.activeSelf);
            Window.OnClick_CloseInteractiveCountBtn();
            Assert.False(Window.Popup_Interactives.Root.activeSelf);

            var milk = Objects("Milk")[0];
            var fridge = milk.InteractiveObject;
            // The first tap on a target inside a closed prop only opens the prop. It fires the
            // Open trigger and turns that prop's inventory icon white, but the target stays
            // unfound.
            Tap(milk);
            Assert.False(milk.UserFound);
            Assert.Equal(eAnimationState.Open, fridge.Setting.AniState);
            Assert.Equal(new[] { "Open" }, fridge.GetComponent<Animator>().triggers);
            Assert.Equal(Color.white, inventory.Find("Fridge").GetComponent<Image>().color);
            Assert.NotEqual(Color.white, inventory.Find("Box").GetComponent<Image>().color);
            // After just over 5 seconds the prop closes by itself and adds a Close trigger.
            Player.RunSeconds(5.1f);
            Assert.Equal(eAnimationState.Close, fridge.Setting.AniState);
            Assert.Equal("Close", fridge.GetComponent<Animator>().triggers.Last());

            // The first of these taps reopens the fridge and the second finds the milk, scoring
            // 10. The fridge then closes again by itself.
            Tap(milk);
            Tap(milk);
            Assert.True(milk.UserFound);
            Assert.Equal(10, DhoNetDataCenter.Score);
            Player.RunSeconds(5.1f);
            Assert.Equal(eAnimationState.Close, fridge.Setting.AniState);

            // Not tied to a prop: counts at once; a non-target never does.
            Window.OnClickDescriptionItem_Close();
            Tap(Objects("Egg")[0]);
            Assert.Equal(20, DhoNetDataCenter.Score);
            Player.RunSeconds(1f);
            Window.OnClickDescriptionItem_Close();
            // A tap on a non-target leaves the score at 20 and, even after a second, opens no
            // description popup.
            Tap(Objects("Chair")[0]);
            Player.RunSeconds(1f);
            Assert.False(Objects("Chair")[0].UserFound);
            Assert.Equal(20, DhoNetDataCenter.Score);
            Assert.False(Window.Popup_DescriptionItem.Root.activeSelf);
        }

        [Fact]
        public void Patrol_TheActorWalksWhilePlayingAndThinksOfTheOnlyObjectThatCounts()
        {
            // The level is opened but not yet started, so the actor stays put for the first
            // second; the click at (5, 5) starts play and the walking.
            OpenLevel(1, 3);
            var mode = (DhoStageGameMode_Patrol)DhoStageGameLevel.Instance.StageGameMode;
            Transform dino = mode.MoveTarget;
            Vector3 start = dino.position;
            Player.RunSeconds(1f);
            Assert.Equal(start, dino.position);

            Click(new Vector3(5, 5));
            Player.RunSeconds(1f);
            Assert.True(Vector3.Distance(start, dino.position) > 0.5f);
            // The bubble follows the actor: its position equals the bone's world position
            // projected to screen space by this screen's camera.
            Vector2 bone = Screen().UnityCamera.WorldToScreenPoint(mode.ActorSpeechData.ActorHUDBone.position);
            Assert.Equal(bone, (Vector2)mode.HudSpeach.transform.position);
            // While the pause popup is open, the actor does not move.
            Window.OnClickPause_Open();
            Vector3 paused = dino.position;
            Player.RunSeconds(1f);
            Assert.Equal(paused, dino.position);
            Window.OnClickPause_Close();

            var bubble = mode.HudSpeach.transform.GetChild(0).GetComponent<Image>();
            // The bubble shows the sprite of exactly one target; Single fails if no target, or
            // more than one, uses that sprite.
            var wanted = Screen().ToFindObjects.Single(o => o.Setting.TextureInfo == bubble.sprite);
            var other = Screen().ToFindObjects.First(o => o != wanted);
            // Tapping any other target finds nothing and shows the X HUD. Only the object in the
            // bubble counts.
            Tap(other);
            Assert.False(other.UserFound);
            Assert.True(HudShown(eHeadUpDisplayType.X));
            Tap(wanted);
            Assert.True(wanted.UserFound);
            Assert.True(HudShown(eHeadUpDisplayType.O));
            // One frame after the find, the bubble already shows a different sprite.
            Player.RunFrame();
            Assert.NotSame(wanted.Setting.TextureInfo, bubble.sprite);

            Player.RunSeconds(1f);
            Window.OnClickDescriptionItem_Close();
            Sprite shown = bubble.sprite;
            // Waits up to 300 frames for the next change, so the timing below starts from the
            // moment a sprite first appears.
            for (int i = 0; i < 300 && shown == bubble.sprite; i++)
                Player.RunFrame();
            shown = bubble.sprite;
            // Each sprite stays for about 3 seconds: it is unchanged after 2.9 s and replaced by
            // 3.1 s.
            Player.RunSeconds(2.9f);
            Assert.Same(shown, bubble.sprite);
            Player.RunSeconds(0.2f);
            Assert.NotSame(shown, bubble.sprite);

            // The bubble never thinks of a non-target.
            Sprite stone = Objects("Stone")[0].Setting.TextureInfo;
            // 800 frames span several bubble changes, and the stone's sprite must appear in none
            // of them.
            for (int i = 0; i < 800; i++)
            {
                Player.RunFrame();
                Assert.NotSame(stone, bubble.sprite);
            }
        }

        [Fact]
        public void Match_PairsOnObjectIdAndSetsSinglesAside()
        {
            // Level 1-4 opens with its single banana already marked found, leaving an object count
            // of 2.
            StartPlaying(1, 4);
            Assert.True(Objects("Banana")[0].UserFound);
            Assert.Equal("2", ObjectCount);
            var melons = Objects("Watermelon");
            var apples = Objects("Apple");

            // Two different fruits make no pair. The X HUD appears, is gone after 1.1 s, and
            // neither object is marked found.
            Tap(melons[0]);
            Tap(apples[0]);
            Assert.True(HudShown(eHeadUpDisplayType.X));
            Player.RunSeconds(1.1f);
            Assert.False(HudShown(eHeadUpDisplayType.X));
            Assert.False(melons[0].UserFound || apples[0].UserFound);

            // Two watermelons make a pair. The Succeed HUD shows at once, but both are marked
            // found only after the delay, when the count drops from 2 to 1.
            Tap(melons[0]);
            Tap(melons[1]);
            Assert.True(HudShown(eHeadUpDisplayType.Succeed));
            Assert.False(melons[1].UserFound);
            Player.RunSeconds(1.1f);
            Assert.True(melons[0].UserFound && melons[1].UserFound);
            Assert.Equal("1", ObjectCount);
        }

        [Fact]
        public void DualScreen_FindsOnEitherScreenWithTheHudOnTheTappedOne()
        {
            // Level 1-5 has two screens. The object count of 3 matches the number of targets on
            // the second screen.
            StartPlaying(1, 5);
            Assert.Equal("3", ObjectCount);
            Assert.Equal(3, Screen(1).ToFindObjects.Length);

            var leftCup = Objects("Cup", 0)[0];
            Tap(leftCup, 0);
            Assert.True(leftCup.UserFound);
            Assert.True(HudShown(eHeadUpDisplayType.O, 0));
            Assert.False(HudShown(eHeadUpDisplayType.O, 1));
            // After one of two cups is found on screen 0, the Cup slot reads 1 of 2.
            Assert.Equal("<color=#0000FF>1</color>/2", SlotCount("Cup"));

            Player.RunSeconds(1f);
            Window.OnClickDescriptionItem_Close();
            var hat = Objects("Hat", 1)[0];
            // A find on screen 1 shows the O HUD on that screen.
            Tap(hat, 1);
            Assert.True(hat.UserFound);
            Assert.True(HudShown(eHeadUpDisplayType.O, 1));
        }

        [Fact]
        public void Silhouette_GivesEveryRendererTheMaterial_StageTwoUsesTheNormalLayout()
        {
            StartPlaying(2, 1);
            // Every MeshRenderer under the screen must hold the first material of the mode's
            // normal setting; Assert.Same compares instances, not values.
            var material = ((DhoStageGameMode_Silhouette)DhoStageGameLevel.Instance.StageGameMode).NormalModeSetting.Materials[0];
            Assert.All(Screen().GetComponentsInChildren<MeshRenderer>(), r => Assert.Same(material, r.material));

            Tap(Objects("Chef")[0]);
            Player.RunSeconds(1f);
            // The description popup's second child holds one layout per kind. In stage 2 the
            // Normal layout is active and Nutrition is hidden.
            Transform layouts = Window.Popup_DescriptionItem.Root.transform.GetChild(1);
            Assert.True(layouts.Find("Normal").gameObject.activeSelf);
            Assert.False(layouts.Find("Nutrition").gameObject.activeSelf);
            Assert.Equal("요리사", layouts.Find("Normal/ItemNamePanel").GetComponentInChildren<Text>().text);
        }

        [Fact]
        public void ColorPalette_FindsOnlyTargetsOfThePickedColour()
        {
            StartPlaying(2, 2);
            // Opening the tutorial checks that 2-2 uses the colour-palette tutorial. It is closed,
            // and a frame is run, before any play input.
            DhoWindow_StageTutorial.Instance.SetStageTutorial();
            Assert.StartsWith("Tutorial_ColorPalette", DhoWindow_StageTutorial.Instance.GetComponentInChildren<DhoStageTutorial>().name);
            DhoWindow_StageTutorial.Instance.GetComponentInChildren<DhoStageTutorial>().Close();
            Player.RunFrame();
            // With green picked, tapping the painter finds nothing and tapping the teacher
            // succeeds, so only targets of the picked colour count.
            Window.OnClick_ColorPalette((int)eColorType.Green);
            Tap(Objects("Painter")[0]);
            Assert.False(Objects("Painter")[0].UserFound);
            Tap(Objects("Teacher")[0]);
            Assert.True(Objects("Teacher")[0].UserFound);
        }

        [Fact]
        public void NextLevel_AfterTheLastLevelOfStageOne_ReturnsToTheStagePopup()
        {
            OpenLevel(1, 4);
            // From 1-4, Next Level loads the following level, whose mode is DualScreen.
            Window.OnClickResult_NextLevel();
            Player.RunSeconds(1f);
            Assert.Equal(eGameMode.DualScreen, DhoStageGameLevel.Instance.StageGameMode.GameMode);

            // Next Level after 1-5 leaves the main game for the lobby's stage popup, and GameLevel
            // stays at 5.
            Window.OnClickResult_NextLevel();
            Player.RunSeconds(1f);
            Assert.True(Active(Lobby.StagePopup.Root));
            Assert.False(Active(DhoRoot.Instance.Scene_MainGame.gameObject));
            Assert.Equal(5, DhoNetDataCenter.GameLevel);
        }
    }
}
