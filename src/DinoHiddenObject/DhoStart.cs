/*
 * Builds the game's scene in code and leaves it running as a loaded scene would. Build first makes
 * the root objects switched off, fills the canvas with the lobby, main-game and tutorial windows,
 * wires DhoRoot's manager to the canvas, the sound and scene managers and the windows, and builds
 * every prefab. Only then does it switch the roots on. Prefabs are parented under a Prefabs holder
 * that is never switched on, and each is registered with Player under the Resources path the game
 * loads it by. level stores the stage and level number in shared fields that stageObject reads for
 * icon paths, so each level's objects must be built right after their own level call.
 */
namespace Zensator.DinoHiddenObject
{
    using System;
    using System.IO;
    using HighlightingSystem;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// The start. The Unity scene and prefabs are not part of this project, so they are built here in
    /// code, in their plainest working form: the scene objects, the windows with every node the game
    /// looks up, and the prefabs that Resources hands out. Art is left to Resources' placeholders.
    /// </summary>
    public static class DhoStart
    {
        /// <summary>
        /// Each path under the GUI folder starts with this folder; prefab and sprite loads both use
        /// it.
        /// </summary>
        const string k_guiPath = "01. Gui/";
        /// <summary>
        /// The format pads both numbers to two digits: stage 1, level 3 gives "02.
        /// Levels/GameLevel01-03".
        /// </summary>
        const string k_levelPath = "02. Levels/GameLevel{0:00}-{1:00}";

        /// <summary>
        /// The Prefabs holder; prefab parents every template here, so it must be set before any
        /// window or prefab is built.
        /// </summary>
        static Transform _prefabs;
        /// <summary>
        /// The stage and level of the last level call. stageObject reads them to find an object's
        /// icon.
        /// </summary>
        static int _stage, _level;

        /// <summary>
        /// Builds the scene and its prefabs, then switches them on as a loaded scene would be.
        /// Application.dataPath must already point at the game's Assets folder.
        /// </summary>
        public static DhoRoot Build()
        {
            // Created first because the tutorial window and buildPrefabs both parent their prefabs
            // under it. It is not in the list switched on at the end, so every template under it
            // stays inactive in the hierarchy.
            _prefabs = root("Prefabs").transform;

            GameObject eventSystem = root("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            GameObject input = root("JInputSystem");
            input.AddComponent<JInputSystem>();
            GameObject uiCamera = root("MainCamera");
            // The UI camera is tagged so that a lookup of the main camera by tag finds it.
            uiCamera.AddComponent<Camera>().tag = "MainCamera";

            // The canvas root is the only root built with a RectTransform, since the windows below
            // are UI children of it.
            GameObject canvasGo = root("Canvas", true);
            Canvas canvas = canvasGo.AddComponent<Canvas>();
            // The lobby and main-game windows are built switched off; only the tutorial window is
            // built active.
            DhoWindow_Lobby lobby = buildLobbyWindow(canvasGo.transform);
            DhoWindow_MainGame mainGame = buildMainGameWindow(canvasGo.transform);
            buildTutorialWindow(canvasGo.transform);

            GameObject rootGo = root("DhoRoot");
            DhoRoot dhoRoot = rootGo.AddComponent<DhoRoot>();
            // The data table is read from Assets/Data under Application.dataPath, which is why the
            // data path must be set before Build.
            dhoRoot.GameSetting.BinData = TextAsset.FromFile(Path.Combine(Application.dataPath, "Data/00. DataInfo/DataTable.txt"));
            dhoRoot.Manager.MainCanvas = canvas;
            dhoRoot.Manager.SoundManager = child("SoundManager", rootGo.transform).AddComponent<JSoundManager>();
            GameObject sceneManager = child("SceneManager", rootGo.transform);
            dhoRoot.Manager.SceneManager = sceneManager.AddComponent<JSceneManager>();
            // Both scene objects are children built switched off, so switching the DhoRoot root on
            // does not wake them.
            dhoRoot.Manager.Scene_Lobby = child("DhoScene_Lobby", sceneManager.transform, false).AddComponent<DhoScene_Lobby>();
            dhoRoot.Manager.Scene_Lobby.Window_Lobby = lobby.gameObject;
            dhoRoot.Manager.Scene_MainGame = child("DhoScene_MainGame", sceneManager.transform, false).AddComponent<DhoScene_MainGame>();
            dhoRoot.Manager.Scene_MainGame.Setting.Window_MainGame = mainGame;

            // Runs after the windows, because the tutorial prefabs are already registered and this
            // adds the rest and the levels.
            buildPrefabs();

            // The roots are switched on only when the scene is whole. The Prefabs holder is left
            // out on purpose.
            foreach (GameObject go in new[] { eventSystem, input, uiCamera, canvasGo, rootGo })
                go.SetActive(true);
            return dhoRoot;
        }

        #region Nodes
        // Roots are built switched off so that nothing wakes before the scene is whole.
        static GameObject root(string name, bool ui = false)
        {
            // With ui set the object gets a RectTransform at creation; otherwise it has a plain
            // Transform.
            GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.SetActive(false);
            return go;
        }

        static GameObject child(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            // With worldPositionStays false the child keeps its local values, so positions set
            // later are relative to the parent.
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static GameObject ui(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        static Text text(string name, Transform parent, string value = "")
        {
            Text t = ui(name, parent).AddComponent<Text>();
            t.text = value;
            return t;
        }

        static Image image(string name, Transform parent, bool active = true)
        {
            return ui(name, parent, active).AddComponent<Image>();
        }

        /// <summary>
        /// A popup starts hidden. It holds a full-screen Image as child-less cover and a Title
        /// text, its child 0, that shows the popup's name.
        /// </summary>
        static GameObject popup(string name, Transform parent)
        {
            GameObject go = ui(name, parent, false);
            cover(go.AddComponent<Image>());
            text("Title", go.transform, name);
            return go;
        }

        // Covers the screen, so that the UI raycast stops every tap beneath it.
        static Image cover(Image image)
        {
            JUtil.FitToScreen((RectTransform)image.transform);
            return image;
        }

        static GameObject prefab(string path, GameObject go)
        {
            // The template sits under the inactive holder and is registered under its Resources
            // path, so that a load of that path returns it.
            go.transform.SetParent(_prefabs, false);
            Player.RegisterPrefab(path, go);
            return go;
        }

        static Sprite icon(int stage, int level, string name)
        {
            // For example, icon(1, 2, "Milk") loads "01. Gui/02. Icons/01. Stage01/02.
            // GameLevel01-02/Milk".
            return Resources.Load<Sprite>($"{k_guiPath}02. Icons/{stage:00}. Stage{stage:00}/{level:00}. GameLevel{stage:00}-{level:00}/{name}");
        }
        #endregion

        #region Windows
        static DhoWindow_Lobby buildLobbyWindow(Transform canvas)
        {
            GameObject go = ui("DhoWindow_Lobby", canvas, false);
            DhoWindow_Lobby window = go.AddComponent<DhoWindow_Lobby>();
            // Each popup's Root is a hidden popup named after it, directly under the lobby window.
            window.LoginPopup.Root = popup("Popup_Login", go.transform);
            window.SignUpPopup.Root = popup("Popup_SignUp", go.transform);
            window.StagePopup.Root = popup("Popup_Stage", go.transform);
            window.LevelPopup.Root = popup("Popup_Level", go.transform);
            window.RankPopup.Root = popup("Popup_Rank", go.transform);
            window.InfoPopup.Root = popup("Popup_Info", go.transform);
            return window;
        }

        static DhoWindow_MainGame buildMainGameWindow(Transform canvas)
        {
            GameObject go = ui("DhoWindow_MainGame", canvas, false);
            DhoWindow_MainGame window = go.AddComponent<DhoWindow_MainGame>();

            // Level, timer and score texts start empty.
            Transform info = ui("Information", go.transform).transform;
            window.Information.Level = text("Level", info);
            window.Information.Timer = text("Timer", info);
            window.Information.Score = text("Score", info);

            // One root per eGameMode, in its order.
            Transform modes = ui("GameModeWindow", go.transform).transform;
            // The loop fills every slot of Roots, so index i gets the root named after eGameMode
            // i. For example, i = 2 gives "GameMode_Patrol".
            for (int i = 0; i < window.GameModeWindow.Roots.Length; i++)
            {
                GameObject mode = ui("GameMode_" + (eGameMode)i, modes, false);
                // Each mode's object list is a ScrollRect whose content is its Content child.
                ScrollRect scroll = ui("ObjectList", mode.transform).AddComponent<ScrollRect>();
                scroll.content = (RectTransform)ui("Content", scroll.transform).transform;
                Transform panel = ui("Panel_ObjectList", mode.transform).transform;
                // Both counters are Text objects named "Count"; only their parents, ObjectCount
                // and InteractiveCount, tell them apart.
                text("Count", ui("ObjectCount", panel).transform);
                text("Count", ui("InteractiveCount", panel).transform);
                ui("WaitIcons", mode.transform, false);
                window.GameModeWindow.Roots[i] = mode;
            }

            // Child 1 of the description popup holds both layouts.
            GameObject description = popup("Popup_DescriptionItem", go.transform);
            // Because popup already added Title as child 0, this Panel becomes child 1.
            Transform layouts = ui("Panel", description.transform).transform;
            // Nutrition is built first, so it is child 0 of the Panel and Normal is child 1; both
            // start hidden.
            foreach (string layout in new[] { "Nutrition", "Normal" })
            {
                Transform panel = ui(layout, layouts, false).transform;
                Transform icons = ui("IconPanel", panel).transform;
                image("Icon", icons);
                // The real image starts hidden beside the icon.
                image("RealImage", icons, false);
                text("Desc", ui("DescriptionPanel", panel).transform);
                text("Name", ui("ItemNamePanel", panel).transform);
                Transform nutrition = ui("NutritionPanel", panel).transform;
                // Three nutrition parameters, Param0 to Param2, each with its text under a
                // TextMask.
                for (int i = 0; i < 3; i++)
                    text("Desc", ui("TextMask", ui("Param" + i, nutrition).transform).transform);
            }
            window.Popup_DescriptionItem.Root = description;

            // Covers the screen so that no tap reaches the level before the description opens.
            Image clickBlock = cover(image("ClickBlock", go.transform, false));
            window.Popup_DescriptionItem.ClickBlock = clickBlock.gameObject;

            // Its OnDisable is what sets a level playing after the first click.
            GameObject guide = ui("Popup_Guid", go.transform, false);
            // The guide popup has no children. Its CanvasGroup, Text and DhoHudAlpha all sit on
            // the one object.
            guide.AddComponent<CanvasGroup>();
            guide.AddComponent<Text>();
            guide.AddComponent<DhoHudAlpha>();
            window.Popup_Guid.Root = guide;

            Transform popups = ui("Popups", go.transform).transform;
            window.Popup_Retry.Root = popup("Popup_Retry", popups);
            window.Popup_Pause.Root = popup("Popup_Pause", popups);
            window.Popup_Result.Root = popup("Popup_Result", popups);
            // The result popup's score text sits after its Title and carries a tag, so it can be
            // found by tag as well as through Popup_Result.Score.
            window.Popup_Result.Score = text("Score", window.Popup_Result.Root.transform);
            window.Popup_Result.Score.tag = "PopupResult_Score";
            // Child 0 of child 0 holds the props' icons.
            window.Popup_Interactives.Root = ui("PopUp_InteractivesUI", popups, false);
            // This builds PopUp_InteractivesUI, then Panel, then Inventory, which matches the
            // child-0-of-child-0 path.
            ui("Inventory", ui("Panel", window.Popup_Interactives.Root.transform).transform);

            Slider slider = ui("ZoomSlider", go.transform, false).AddComponent<Slider>();
            // The zoom range is 0.5 to 5, starting at 4, and the slider starts hidden.
            slider.minValue = 0.5f;
            slider.maxValue = 5f;
            slider.value = 4f;
            window.ZoomSlider.Slider = slider;
            return window;
        }

        static void buildTutorialWindow(Transform canvas)
        {
            DhoWindow_StageTutorial window = ui("DhoWindow_StageTutorial", canvas).AddComponent<DhoWindow_StageTutorial>();
            // One per TutoType, and ColorPalette's, which has none, in the slot at Max.
            int max = (int)DhoWindow_StageTutorial.TutoType.Max;
            // The array has Max + 1 slots. Slots 0 to Max - 1 are named by TutoType, and the extra
            // slot at Max is named Tutorial_ColorPalette.
            window.Setting.Tutorials = new GameObject[max + 1];
            for (int i = 0; i < max; i++)
                window.Setting.Tutorials[i] = tutorial("Tutorial_" + (DhoWindow_StageTutorial.TutoType)i);
            window.Setting.Tutorials[max] = tutorial("Tutorial_" + eGameMode.ColorPalette);
            window.Setting.Lobby_Tutorial = tutorial("Tutorial_Lobby");
        }

        // Three pages, one dot each.
        static GameObject tutorial(string name)
        {
            // Each tutorial is registered as a prefab at "01. Gui/Tutorials/" plus its name, for
            // example "01. Gui/Tutorials/Tutorial_Lobby".
            GameObject go = prefab(k_guiPath + "Tutorials/" + name, new GameObject(name, typeof(RectTransform)));
            cover(go.AddComponent<Image>());
            DhoStageTutorial tutorial = go.AddComponent<DhoStageTutorial>();
            tutorial.Setting.Contants = ui("Contants", go.transform);
            tutorial.Setting.Dots = ui("Dots", go.transform);
            for (int i = 0; i < 3; i++)
            {
                // Only Page1 starts visible. Each page's text is the tutorial's name and its page
                // number, such as "Tutorial_Lobby 2".
                text("Page" + (i + 1), tutorial.Setting.Contants.transform, $"{name} {i + 1}").gameObject.SetActive(i == 0);
                image("Dot" + (i + 1), tutorial.Setting.Dots.transform);
            }
            // The dot sprites are in the order on, then off.
            tutorial.CashingResourcese.Sprites = new[] { Resources.Load<Sprite>(k_guiPath + "Tutorials/Dot_On"), Resources.Load<Sprite>(k_guiPath + "Tutorials/Dot_Off") };
            return go;
        }
        #endregion

        #region Prefabs
        static void buildPrefabs()
        {
            // Child 0 the icon, then the count text, child 2 the done mark, and the Korean name.
            GameObject slot = prefab(k_guiPath + "ToFindSlot", new GameObject("ToFindSlot", typeof(RectTransform)));
            slot.AddComponent<Image>();
            image("Icon", slot.transform);
            text("Count", slot.transform);
            image("Done", slot.transform, false);
            text("Text", ui("NameKR", slot.transform).transform);

            foreach (string hud in new[] { "Hud_O", "Hud_X" })
            {
                GameObject go = prefab(k_guiPath + "03. HeadUpDisplay/" + hud, new GameObject(hud, typeof(RectTransform)));
                // Each HUD's sprite is loaded from the same path it is registered under.
                go.AddComponent<Image>().sprite = Resources.Load<Sprite>(k_guiPath + "03. HeadUpDisplay/" + hud);
                go.AddComponent<JHeadUpDisplay>();
            }

            // Dim until its prop is first opened.
            prefab(k_guiPath + "InteractiveObject", new GameObject("InteractiveObject", typeof(RectTransform))).AddComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f, 1f);

            // Levels come last; their speech prefab and level templates also go under the Prefabs
            // holder.
            buildLevels();
        }

        static Transform level(int stage, int number)
        {
            // Set before any stageObject call of this level, which uses them for icon paths.
            _stage = stage;
            _level = number;
            string path = string.Format(k_levelPath, stage, number);
            // The object is named after the last path segment, for example "GameLevel01-03".
            GameObject go = prefab(path, new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
            go.AddComponent<DhoStageGameLevel>();
            return go.transform;
        }

        static DhoStageGameScreen screen(Transform parent, int index, Rect viewport)
        {
            GameObject go = child("Screen" + index, parent);
            // Screen i stands 100 × i units along x. Since objects sit within a few units of their
            // screen, the screens of a dual level stay apart in the world.
            go.transform.position = new Vector3(index * 100, 0, 0);
            DhoStageGameScreen screen = go.AddComponent<DhoStageGameScreen>();
            screen.Setting.ScreenIndex = index;
            GameObject cam = child("Camera", go.transform);
            // The viewport rect picks the part of the screen this camera draws: the whole screen,
            // or one half in the dual level.
            cam.AddComponent<Camera>().rect = viewport;
            screen.CameraController = cam.AddComponent<DhoCameraController>();
            return screen;
        }

        static DhoStageObject stageObject(string name, Transform parent, Vector3 localPosition, int itemKey, bool toFind = true)
        {
            GameObject go = child(name, parent);
            go.transform.localPosition = localPosition;
            // Each findable object is put on the FindObject layer and given a 0.6 box collider, so
            // a ray from the camera can hit it.
            go.layer = LayerMask.NameToLayer("FindObject");
            go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
            go.AddComponent<Highlighter>();
            DhoStageObject obj = go.AddComponent<DhoStageObject>();
            // Objects that are not targets are built with key 0 and ToFindObject false.
            obj.Setting.ItemKey = itemKey;
            obj.Setting.ToFindObject = toFind;
            // The icon path comes from the stage and level of the last level call, so Apple in 1-1
            // loads from the GameLevel01-01 folder.
            obj.Setting.TextureInfo = icon(_stage, _level, name);
            return obj;
        }

        static T mode<T>(Transform level) where T : DhoStageGameMode
        {
            // Each level's mode component sits on a child named GameMode directly under the level
            // root.
            return child("GameMode", level).AddComponent<T>();
        }

        /// <summary>
        /// The viewport of a single-screen level: origin 0,0 with full width and height.
        /// </summary>
        static readonly Rect k_fullScreen = new Rect(0, 0, 1, 1);

        static void buildLevels()
        {
            // 1-1 Normal: two apples, a banana and a carrot to find, and a rock that is not a target.
            Transform normal = level(1, 1);
            Transform objects = screen(normal, 0, k_fullScreen).transform;
            stageObject("Apple", objects, new Vector3(-2, 1, 0), 101);
            stageObject("Apple", objects, new Vector3(2, -1, 0), 101);
            stageObject("Banana", objects, new Vector3(0, 1.5f, 0), 102);
            stageObject("Carrot", objects, new Vector3(-1, -1.5f, 0), 103);
            stageObject("Rock", objects, new Vector3(1, 0, 0), 0, false);
            mode<DhoStageGameMode_Normal>(normal);

            // 1-2 Interactive: milk in the fridge, bread in the box (each behind its prop), an egg in the open,
            // and a chair that is not a target.
            Transform interactive = level(1, 2);
            Transform room = screen(interactive, 0, k_fullScreen).transform;
            Transform props = child("InteractiveObjects", room).transform;
            // Each tuple gives the prop, the item hidden in it, the item key and the prop's x.
            foreach (var (prop, item, key, x) in new[] { ("Fridge", "Milk", 104, -2f), ("Box", "Bread", 105, 2f) })
            {
                GameObject go = child(prop, props);
                go.transform.localPosition = new Vector3(x, 0, 0);
                go.AddComponent<BoxCollider>();
                go.AddComponent<Animator>();
                DhoStageInteractive holder = go.AddComponent<DhoStageInteractive>();
                // The item is a child of the prop at local z 1, and its InteractiveObject points
                // back at the prop's DhoStageInteractive.
                stageObject(item, go.transform, new Vector3(0, 0, 1), key).Setting.InteractiveObject = holder;
            }
            stageObject("Egg", room, new Vector3(0, -1.5f, 0), 106);
            stageObject("Chair", room, new Vector3(0, 1.5f, 0), 0, false);
            mode<DhoStageGameMode_Interactive>(interactive);

            // 1-3 Patrol: a dinosaur walks round three points and thinks of the object to find; a stone that
            // is not a target.
            Transform patrol = level(1, 3);
            DhoStageGameScreen field = screen(patrol, 0, k_fullScreen);
            stageObject("Cheese", field.transform, new Vector3(-2, 1, 0), 107);
            stageObject("Fish", field.transform, new Vector3(2, 1, 0), 108);
            stageObject("Grape", field.transform, new Vector3(0, -1.5f, 0), 109);
            stageObject("Stone", field.transform, new Vector3(1, -1, 0), 0, false);
            GameObject dino = child("Dino", field.transform);
            dino.AddComponent<Animator>();
            // Bone_HUD sits one unit above the dinosaur.
            child("Bone_HUD", dino.transform).transform.localPosition = new Vector3(0, 1, 0);
            // PatrolPoints is a child of the level root, not of the screen, and holds the three
            // points in order.
            Transform points = child("PatrolPoints", patrol).transform;
            foreach (Vector3 p in new[] { new Vector3(-2, 0, 1), new Vector3(2, 0, 1), new Vector3(0, 0, 3) })
                child("Point", points).transform.localPosition = p;
            // The speech bubble is its own prefab with a Canvas and one Image child.
            GameObject speech = prefab(k_guiPath + "Speach", new GameObject("Speach", typeof(RectTransform)));
            speech.AddComponent<Canvas>();
            image("Image", speech.transform);
            DhoStageGameMode_Patrol patrolMode = mode<DhoStageGameMode_Patrol>(patrol);
            patrolMode.PatrolModeSetting.MoveTarget = dino.transform;
            patrolMode.PatrolModeSetting.ToPatrolPoints = points;
            patrolMode.UISetting.Prefab_Speach = speech;
            // The patrol UI takes the field screen's camera.
            patrolMode.UISetting.SceneCamera = field.UnityCamera;

            // 1-4 Match: two pairs share an ObjectId each; the banana has no pair.
            Transform match = level(1, 4);
            Transform table = screen(match, 0, k_fullScreen).transform;
            // Each tuple gives name, item key, ObjectId and x, y. Watermelons share id 1 and
            // apples id 2; the banana's id 3 is above MatchObjectMaxID 2.
            foreach (var (name, key, id, x, y) in new[] { ("Watermelon", 110, 1, -2f, 1f), ("Apple", 101, 2, 2f, 1f), ("Watermelon", 110, 1, 2f, -1f), ("Apple", 101, 2, -2f, -1f), ("Banana", 102, 3, 0f, 0f) })
                stageObject(name, table, new Vector3(x, y, 0), key).Setting.ObjectId = id;
            mode<DhoStageGameMode_Match>(match).MatchObjectMaxID = 2;

            // 1-5 DualScreen: the left and right halves of the screen; every name stands on the right.
            Transform dual = level(1, 5);
            Transform screens = child("Screens", dual).transform;
            // The left camera draws x from 0 to 0.5 of the screen and the right from 0.5 to 1;
            // Screen1 stands at world x 100.
            Transform left = screen(screens, 0, new Rect(0, 0, 0.5f, 1)).transform;
            Transform right = screen(screens, 1, new Rect(0.5f, 0, 0.5f, 1)).transform;
            // Cup appears on both screens with the same key 111, and Hat only on the right.
            stageObject("Cup", left, new Vector3(-1, 1, 0), 111);
            stageObject("Cup", right, new Vector3(1, -1, 0), 111);
            stageObject("Hat", right, new Vector3(-1, 1, 0), 112);
            mode<DhoStageGameMode_DualScreen>(dual);

            // 2-1 Silhouette: every renderer takes the silhouette material.
            Transform silhouette = level(2, 1);
            Transform town = screen(silhouette, 0, k_fullScreen).transform;
            foreach (var (name, key, x) in new[] { ("Doctor", 201, -2f), ("Firefighter", 202, 0f), ("Chef", 204, 2f) })
                stageObject(name, town, new Vector3(x, 0, 0), key).gameObject.AddComponent<MeshRenderer>();
            mode<DhoStageGameMode_Silhouette>(silhouette).NormalModeSetting.Materials = new[] { Resources.Load<Material>("Materials/Silhouette") };

            // 2-2 ColorPalette: each job has its own colour.
            Transform palette = level(2, 2);
            Transform street = screen(palette, 0, k_fullScreen).transform;
            // Each tuple gives name, item key, colour and x; the colour goes into the object's
            // ColorType.
            foreach (var (name, key, color, x) in new[] { ("PoliceOfficer", 203, eColorType.Blue, -2f), ("Teacher", 205, eColorType.Green, 0f), ("Painter", 206, eColorType.Red, 2f) })
                stageObject(name, street, new Vector3(x, 0, 0), key).Setting.ColorType = color;
            mode<DhoStageGameMode_ColorPalette>(palette);
        }
        #endregion
    }
}
