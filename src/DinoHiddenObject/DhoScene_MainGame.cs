/*
 * Loads a level prefab chosen by stage and level numbers, keeps it as the current level, and
 * freezes or resumes it. OnEnable shows the main window, opens the level stored in
 * DhoNetDataCenter and starts that stage's music. OnDisable destroys the level and hides the
 * window. Stage, level and game state live in the static DhoNetDataCenter, so OpenLevel,
 * RestartLevel and OpenNextLevel write there before loading. Pausing and resuming act on the
 * level's game mode and on the Animators under its screens, which DhoStageGameLevel collects when
 * the prefab awakes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoHiddenObject
{
    public class DhoScene_MainGame : JScene
    {
        [Serializable] 
        public class NSetting
        {
            public DhoWindow_MainGame Window_MainGame;
        }

        public NSetting Setting = new NSetting();
        public Dictionary<int, string> ItemDescriptionDatas = new Dictionary<int, string>();

        /// <summary>
        /// Set in Awake, so the most recently awakened scene is the one other code reaches.
        /// </summary>
        public static DhoScene_MainGame Instance;
        /// <summary>
        /// Assigned only by OpenLevel, so it is null until the first level has been opened.
        /// </summary>
        private DhoStageGameLevel _gameLevelRoot;
        
        public DhoStageGameLevel GetGameLevel => _gameLevelRoot;

        public DhoRoot Root => DhoRoot.Instance;

        
        public void Awake()
        {
            Instance = this;
        }

        public override void OnEnable()
        {
            base.OnEnable();

            Setting.Window_MainGame.gameObject.SetActive(true);
            // OpenLevel ends in PauseLevel, so a newly opened level starts frozen with the state
            // set to Pause.
            OpenLevel(DhoNetDataCenter.Stage, DhoNetDataCenter.GameLevel);
            DhoNetDataCenter.GameState = eGameState.Pause;
            DhoGameSound.PlayBGM_Stage(DhoNetDataCenter.Stage);
        }

        public override void OnDisable()
        {
            // The level may never have been opened, so the destroy runs only when one exists.
            if (_gameLevelRoot != null)
            {
                Destroy(_gameLevelRoot.gameObject);
            }

            Setting.Window_MainGame?.gameObject?.SetActive(false);
            base.OnDisable();
        }

        public void Update()
        {
            
        }

        /// <summary>
        /// Writes stage and level into DhoNetDataCenter first, because RestartLevel and
        /// OpenNextLevel read them back from there. It then destroys the previous level and
        /// instantiates the new prefab under this scene. Stage 1, level 3 loads "02.
        /// Levels/GameLevel01-03". The timer is initialised and the window refreshed before the
        /// level is paused.
        /// </summary>
        public void OpenLevel(int stage, int level)
        {
            DhoNetDataCenter.Stage = stage;
            DhoNetDataCenter.GameLevel = level;
            if (_gameLevelRoot != null)
            {
                Destroy(_gameLevelRoot.gameObject);
            }

            GameObject go = Instantiate(Resources.Load<GameObject>(string.Format("02. Levels/GameLevel{0:00}-{1:00}", stage, level)),
                Vector3.zero, Quaternion.identity, this.transform);
            // The prefab root must carry DhoStageGameLevel. Its Awake has already run during
            // Instantiate, so its screens and game mode are cached before the lines below read
            // them.
            _gameLevelRoot = go.GetComponent<DhoStageGameLevel>();

            // The timer starts from the level's own GameTime, which defaults to 90.
            DhoNetDataCenter.InitGameLevel(_gameLevelRoot.Setting.GameTime);
            
            Setting.Window_MainGame.RefreshWindow();

            PauseLevel();
        }

        /// <summary>
        /// Freezes the level: state Pause, every Animator speed 0, patrol movement 0.
        /// </summary>
        public void PauseLevel()
        {
            DhoNetDataCenter.GameState = eGameState.Pause;

            // For patrol mode, a ModeTime of 0 stops both the actor's movement step and the
            // speech-texture countdown, and it also zeroes the actor's Animator.
            if(_gameLevelRoot.StageGameMode.GameMode == eGameMode.Patrol)
            {
                _gameLevelRoot.StageGameMode.GetComponent<DhoStageGameMode_Patrol>().SetModeTime(0.0f);
            }
            if (_gameLevelRoot.StageGameMode.GameMode == eGameMode.Interactive)
            {
                // Only the first screen is searched here. Each DhoStageInteractive must also carry
                // an Animator, or GetComponent returns null.
                DhoStageInteractive[] interactiveObject = GetGameLevel.StageGameScreens[0].GetComponentsInChildren<DhoStageInteractive>();

                foreach (DhoStageInteractive interactive in interactiveObject)
                {
                    interactive.GetComponent<Animator>().speed = 0;
                }
            }

            // Every Animator under every screen is zeroed, whatever the game mode.
            for (int i = 0; GetGameLevel.StageGameScreens.Length > i; i++)
            {
                Animator[] objects = GetGameLevel.StageGameScreens[i].GetComponentsInChildren<Animator>();

                foreach (Animator animator in objects)
                {
                    animator.speed = 0;
                }
            }
        }

        /// <summary>
        /// Resumes play: state Playing, Animators back to speed 1.
        /// </summary>
        public void ResumeLevel()
        {
            DhoNetDataCenter.GameState = eGameState.Playing;

            if (_gameLevelRoot.StageGameMode.GameMode == eGameMode.Patrol)
            {
                // The patrol step becomes this frame's Time.deltaTime. That value then stays fixed
                // for every frame until the next pause or resume.
                _gameLevelRoot.StageGameMode.GetComponent<DhoStageGameMode_Patrol>().SetModeTime(Time.deltaTime);
            }

            if (_gameLevelRoot.StageGameMode.GameMode == eGameMode.Interactive)
            {
                DhoStageInteractive[] interactiveObject = GetGameLevel.StageGameScreens[0].GetComponentsInChildren<DhoStageInteractive>();

                foreach (DhoStageInteractive interactive in interactiveObject)
                {
                    interactive.GetComponent<Animator>().speed = 1;
                }
            }

            for (int i = 0; GetGameLevel.StageGameScreens.Length > i; i++)
            {
                Animator[] objects = GetGameLevel.StageGameScreens[i].GetComponentsInChildren<Animator>();

                foreach (Animator animator in objects)
                {
                    animator.speed = 1;
                }
            }

        }

        /// <summary>
        /// Reloads the same stage and level, so the timer restarts and the level comes back paused.
        /// </summary>
        public void RestartLevel()
        {
            OpenLevel(DhoNetDataCenter.Stage, DhoNetDataCenter.GameLevel);
        }
        
        /// <summary>
        /// Returns true only when a new level was loaded. With MaxLevelPerStage 5, level 4 advances
        /// to 5, while level 5 logs and returns false.
        /// </summary>
        public bool OpenNextLevel()
        {
            // On the last level the level number stays as it is.
            if (DhoNetDataCenter.GameLevel >= Root.GameSetting.MaxLevelPerStage)
            {
                Debug.Log("Last Level");
                return false;
            }
            
            DhoNetDataCenter.GameLevel++;
            OpenLevel(DhoNetDataCenter.Stage, DhoNetDataCenter.GameLevel);
            return true;
        }
    }

    /// <summary>
    /// Component at the root of each level prefab. Awake caches every child DhoStageGameScreen and
    /// the first child DhoStageGameMode, which the main scene reads straight after Instantiate.
    /// </summary>
    public class DhoStageGameLevel : DhoBaseObject
    {
        [Serializable]
        public class NSetting
        {
            public float GameTime = 90.0f;
        }

        public NSetting Setting = new NSetting();

        /// <summary>
        /// Overwritten by each level's Awake, so it points at the most recently loaded level.
        /// </summary>
        public static DhoStageGameLevel Instance;
        protected DhoStageGameScreen[] _stageGameScreens;
        protected DhoStageGameMode _stageGameMode;

        public DhoStageGameScreen[] StageGameScreens => _stageGameScreens;
        public DhoStageGameMode StageGameMode => _stageGameMode;

        public virtual void Awake()
        {
            Instance = this;
            _stageGameScreens = GetComponentsInChildren<DhoStageGameScreen>();
            _stageGameMode = GetComponentInChildren<DhoStageGameMode>();
        }

        public virtual void OnEnable()
        {
            Debug.Log("[DhoStageGameLevel]");
        }
    }
}
