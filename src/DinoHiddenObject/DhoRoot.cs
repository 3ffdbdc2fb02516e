/*
 * Holds a static instance and two inspector-serialized groups: manager and scene references, and
 * game settings. Awake sets Instance, passes BinData to DhoDataInfoManager.LoadAll, sets the
 * default asset type and GUI prefab path, then calls DhoNetDataCenter.InitVirtualDatas. Start then
 * asks the scene manager to switch to StartScene. Unity runs every Awake in a scene before any
 * Start, so this setup is done before the first scene change.
 */
using UnityEngine;
using Zensator.DinoHiddenObject;

namespace Zensator.DinoHiddenObject
{
    public class DhoRoot : MonoBehaviour
    {
        /// <summary>
        /// Null until Awake runs; if two roots exist, the last one awakened wins.
        /// </summary>
        public static DhoRoot Instance;

        [System.Serializable]
        public class NManager
        {
            public JSceneManager SceneManager;
            public JSoundManager SoundManager;
            public DhoScene_Lobby Scene_Lobby;
            public DhoScene_MainGame Scene_MainGame;
            public Canvas MainCanvas;
        }

        [System.Serializable]
        public class NGameSetting
        {
            [Header("Bins")]
            public TextAsset BinData;

            [Header("Common")]
            public bool Sound = true;
            public float GameSpeed = 1.0f;

            [Header("Scene")]
            public int MaxLevelPerStage = 5;
            public string StartScene = "DhoScene_Lobby";
        }

        public NManager Manager = new NManager();
        public NGameSetting GameSetting = new NGameSetting();

        public DhoScene_Lobby Scene_Lobby => Manager.Scene_Lobby;
        public DhoScene_MainGame Scene_MainGame => Manager.Scene_MainGame;

        public void Awake()
        {
            Instance = this;
            DhoDataInfoManager.LoadAll(GameSetting.BinData);
            JAssetManager.DefaultAssetType = eAssetType.UnityResources;
            JWindow_base.GuiPath = "01. Gui/Prefabs/";

            DhoNetDataCenter.InitVirtualDatas();
        }

        public void Start()
        {
            changeStartScene();
        }

        void changeStartScene()
        {
            // StartScene defaults to the same lobby name that ChangeToLobby uses.
            Manager.SceneManager.ChangeScene(GameSetting.StartScene).WrapErrors();
        }

        public void ChangeToLobby()
        {
            Manager.SceneManager.ChangeScene("DhoScene_Lobby").WrapErrors();
        }
    }
}
