/*
 * Test base for full game flows. StartGame copies the full DataTable.xlsx fixture and builds the
 * game, and OpenLevel and StartPlaying go on from there through the lobby into a level. Input
 * helpers turn clicks and drags into mouse presses and moves, one frame per step. The lookup
 * helpers need a running level: they read its screens, stage objects, slots and UI texts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zensator.DinoHiddenObject;

namespace Zensator.Tests
{
    /// <summary>
    /// Starts the game through DhoStart, as the example does, and plays it as a user would.
    /// </summary>
    public abstract class GameTestBase : TestBase
    {
        protected DhoWindow_MainGame Window => DhoWindow_MainGame.Instance;
        protected DhoWindow_Lobby Lobby => DhoWindow_Lobby.Instance;

        protected void StartGame()
        {
            string dir = Path.Combine(DataPath, "Data/00. DataInfo");
            Directory.CreateDirectory(dir);
            // Overwriting lets StartGame run on a folder that already holds the sheet.
            File.Copy(TestData("DataTable.xlsx"), Path.Combine(dir, "DataTable.xlsx"), true);
            DhoStart.Build();
            Player.RunFrame();
        }

        // From the lobby's level popup into a level, with the guide still up.
        protected void OpenLevel(int stage, int level)
        {
            StartGame();
            NetworkManager.isGuestLogin = false;
            Lobby.OnClickStage_Select(stage);
            Lobby.OnClickLevel_Select(level);
            Player.RunSeconds(1f);
        }

        // The first click closes the guide and sets the level playing.
        protected void StartPlaying(int stage, int level)
        {
            OpenLevel(stage, level);
            Click(new Vector3(5, 5));
            Player.RunSeconds(0.2f);
        }

        /// <summary>
        /// Press and release land in separate frames, which the input system reports as down, up
        /// and click, as FrameworkTests checks.
        /// </summary>
        protected static void Click(Vector3 at, int button = 0)
        {
            Player.SetMouse(at);
            Player.PressMouse(button);
            Player.RunFrame();
            Player.ReleaseMouse(button);
            Player.RunFrame();
        }

        protected static void Drag(Vector3 from, Vector3 to, int button = 0)
        {
            Player.SetMouse(from);
            Player.PressMouse(button);
            Player.RunFrame();
            // Five moves, one frame each, each a fifth of the way. For example, from (0,0) to
            // (100,0) the pointer passes 20, 40, 60, 80 and 100, ending on the target before the
            // release.
            for (int i = 1; i <= 5; i++)
            {
                Player.SetMouse(from + (to - from) * (i / 5f));
                Player.RunFrame();
            }
            Player.ReleaseMouse(button);
            Player.RunFrame();
        }

        protected static DhoStageGameScreen Screen(int index = 0) => DhoStageGameLevel.Instance.StageGameScreens[index];

        /// <summary>
        /// Inactive objects are included, and names must match exactly. No match gives an empty
        /// array.
        /// </summary>
        protected static DhoStageObject[] Objects(string name, int screen = 0) =>
            Screen(screen).GetComponentsInChildren<DhoStageObject>(true).Where(o => o.name == name).ToArray();

        protected static Vector3 ScreenPoint(Component target, int screen = 0)
        {
            // WorldToScreenPoint puts depth in z, so it is dropped to leave a mouse position with
            // z 0.
            Vector3 p = Screen(screen).UnityCamera.WorldToScreenPoint(target.transform.position);
            return new Vector3(p.x, p.y);
        }

        protected static void Tap(Component target, int screen = 0) => Click(ScreenPoint(target, screen));

        /// <summary>
        /// First throws when no Transform of that name exists in the current mode, inactive ones
        /// included.
        /// </summary>
        protected Transform Slot(string name) =>
            Window.GameModeWindow.CurrentMode.GetComponentsInChildren<Transform>(true).First(t => t.name == name);

        protected string SlotCount(string name) => Slot(name).Find("Count").GetComponent<Text>().text;

        /// <summary>
        /// Reads the first Text under the first child of Panel_ObjectList. A missing panel makes
        /// Find return null, so this line then throws.
        /// </summary>
        protected string ObjectCount => Window.GameModeWindow.CurrentMode.transform.Find("Panel_ObjectList").GetChild(0).GetComponentInChildren<Text>().text;

        protected static string Bgm => JSoundManager.Instance.GetComponent<AudioSource>().clip.name;

        protected static bool Active(GameObject go) => go.activeInHierarchy;
    }
}
