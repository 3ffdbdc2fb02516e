/*
 * Spawns tutorial prefabs as children of this object and pauses or resumes the main-game level
 * around them. SetStageTutorial reads the current level's game mode, maps it to a TutoType and
 * uses that enum's integer value to index Tutorials, so the array order must follow the enum
 * order. LobbyGameTutorial spawns the lobby prefab without pausing anything. DestroyStageTutorial
 * resumes the level only while the main-game scene object is active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoHiddenObject
{
    public class DhoWindow_StageTutorial : MonoBehaviour
    {
        public static DhoWindow_StageTutorial Instance;

        [System.Serializable]
        public class NSetting
        {
            public GameObject[] Tutorials;
            /// <summary>
            /// Holds the most recently spawned tutorial; each spawn from either method overwrites
            /// it.
            /// </summary>
            public GameObject CurrentTutorial;

            [Header("Lobby Game Tutorial")] 
            public GameObject Lobby_Tutorial;
        }

        public NSetting Setting = new NSetting();

        public void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Declaration order sets each value's index into Tutorials: Normal 0, Interactive 1,
        /// Patrol 2, Match 3, DualScreen 4, Silhouette 5, Max 6.
        /// </summary>
        public enum TutoType
        {
            Normal,
            Interactive,
            Patrol,
            Match,
            DualScreen,
            Silhouette,
            Max,
        }

        #region StageTutorial
        public void SetStageTutorial()
        {
            // A game mode outside the six cases keeps Max (6), which would need a seventh
            // Tutorials element.
            var tutoType = TutoType.Max;
            var mode = DhoScene_MainGame.Instance.GetGameLevel.StageGameMode.GameMode;
            switch (mode)
            {
                case eGameMode.Normal:
                    tutoType = TutoType.Normal;
                    break;
                case eGameMode.Interactive:
                    tutoType = TutoType.Interactive;
                    break;
                case eGameMode.Patrol:
                    tutoType = TutoType.Patrol;
                    break;
                case eGameMode.DualScreen:
                    tutoType = TutoType.DualScreen;
                    break;
                case eGameMode.Silhouette:
                    tutoType = TutoType.Silhouette;
                    break;
                case eGameMode.Match:
                    tutoType = TutoType.Match;
                    break;
            }

            // Only the enum value matters, not the switch order: eGameMode.Match gives
            // TutoType.Match, index 3.
            Setting.CurrentTutorial = Instantiate(Setting.Tutorials[(int)tutoType], gameObject.transform);
            // PauseLevel freezes the level while the tutorial is up; DestroyStageTutorial's
            // ResumeLevel sets it playing again when the tutorial closes.
            DhoScene_MainGame.Instance.PauseLevel();
        }
        #endregion

        #region Lobby Tutorial
        public void LobbyGameTutorial()
        {
            // Unlike the stage tutorial, this does not pause a level.
            Setting.CurrentTutorial = Instantiate(Setting.Lobby_Tutorial, gameObject.transform);
        }
        #endregion

        public void DestroyStageTutorial()
        {

            // Resuming only applies while the main-game scene is active, so closing the lobby
            // tutorial leaves play alone.
            if (DhoRoot.Instance.Scene_MainGame.gameObject.activeSelf)
            {
                DhoScene_MainGame.Instance?.ResumeLevel();
            }
        }
    }
}
