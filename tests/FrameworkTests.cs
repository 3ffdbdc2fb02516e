using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Zensator.DinoHiddenObject;

namespace Zensator.Tests
{
    public class FrameworkTests : TestBase
    {
        /// <summary>
        /// Puts the Items.xlsx fixture into Data/00. DataInfo as DataTable.xlsx and returns that
        /// folder. File.Copy is called without overwrite, so it throws if DataTable.xlsx is already
        /// there.
        /// </summary>
        string CopyItemSheet()
        {
            string dir = Path.Combine(DataPath, "Data/00. DataInfo");
            Directory.CreateDirectory(dir);
            File.Copy(TestData("Items.xlsx"), Path.Combine(dir, "DataTable.xlsx"));
            return dir;
        }

        [Fact]
        public void LoadAll_ImportsTheSheetWritesTheCacheAndLaterReadsIt()
        {
            string dir = CopyItemSheet();
            // The asset points at DataTable.txt, which does not exist yet. The File.Exists
            // assertion below shows that LoadAll writes it.
            var bin = TextAsset.FromFile(Path.Combine(dir, "DataTable.txt"));

            DhoDataInfoManager.LoadAll(bin);

            Assert.True(File.Exists(Path.Combine(dir, "DataTable.txt")));
            // The keys come in sheet order, 101 then 102, and an id that is not in the sheet, such
            // as 103, gives null from FindItem.
            Assert.Equal(new[] { 101, 102 }, DhoDataInfoManager.ItemDatas.Keys);
            var apple = DhoDataInfoManager.FindItem(101);
            Assert.Equal("사과", apple.NameKR);
            Assert.Equal("Apple_Real", apple.RealImage);
            Assert.Equal(new[] { 1.5f, 2f }, apple.Params);
            Assert.Null(DhoDataInfoManager.FindItem(103));

            // Once the cache is there, it wins over the spreadsheet: nothing is imported or written.
            byte[] cache = File.ReadAllBytes(Path.Combine(dir, "DataTable.txt"));
            // The spreadsheet is overwritten with a different workbook. A reimport would then show
            // up as changed cache bytes or keys.
            File.Copy(TestData("DataTable.xlsx"), Path.Combine(dir, "DataTable.xlsx"), true);
            DhoDataInfoManager.LoadAll(bin);
            Assert.Equal(cache, File.ReadAllBytes(Path.Combine(dir, "DataTable.txt")));
            Assert.Equal(new[] { 101, 102 }, DhoDataInfoManager.ItemDatas.Keys);
        }

        [Fact]
        public async Task LoadExcelAsync_AwaitsTheWebRequestAndGivesTheWorkbook()
        {
            Task<FlexFramework.Excel.WorkBook> task = JDataInfoManager.LoadExcelAsync(TestData("Items.xlsx"));
            // The task only moves forward as frames run. The loop therefore pumps one frame and
            // yields for 1 ms, up to 600 times. If it is still not done, the IsCompleted assertion
            // fails instead of the test hanging.
            for (int i = 0; i < 600 && !task.IsCompleted; i++)
            {
                Player.RunFrame();
                await Task.Delay(1);
            }

            Assert.True(task.IsCompleted);
            var book = await task;
            Assert.Equal("Apple", book["Item"].Rows[1][2].Text);
            // Exceptions in frame code end up in Player.Logs with an "[Exception]" prefix, so a
            // load that failed inside a frame would be caught here.
            Assert.DoesNotContain(Player.Logs, l => l.StartsWith("[Exception]"));

            // A request that is already done is awaited straight through.
            var done = UnityEngine.Networking.UnityWebRequest.Get(TestData("Items.xlsx")).SendWebRequest();
            while (!done.isDone)
                await Task.Delay(1);
            Player.RunFrame();
            await done;
        }

        [Fact]
        public void JSerialization_RoundTripsUnityValuesThroughSurrogates()
        {
            // The values are boxed in an object[], so deserializing has to restore each concrete
            // type. Assert.Equal then compares the elements pairwise with Equals.
            var values = new object[] { new Vector2(1, 2), new Vector3(1, 2, 3), new Quaternion(0.1f, 0.2f, 0.3f, 0.9f), new Color(0.1f, 0.2f, 0.3f, 0.4f), new Color32(1, 2, 3, 4) };
            var stream = new MemoryStream();
            JSerialization.Serialize(stream, values);
            // Without rewinding, Deserialize would start reading at the end of what was just
            // written.
            stream.Position = 0;

            var back = JSerialization.Deserialize<object[]>(stream);

            Assert.Equal(values, back);
        }

        /// <summary>
        /// A bare JObject subclass. Calls counts the invocations of Twice, the method that
        /// InvokeMethod looks up by name below.
        /// </summary>
        class Mover : JObject
        {
            public int Calls;
            public int Twice(int n) { Calls++; return n * 2; }
        }

        [Fact]
        public void JObject_MovesTowardsAndArrives()
        {
            var mover = new GameObject("Mover").AddComponent<Mover>();

            // The target (0,3,4) is 5 away, so a step of 1 covers a fifth of it: (0,0.6,0.8), not
            // yet there. The step of 10 is more than the remaining 4, so the mover lands exactly
            // on the target and reports arrival.
            Assert.False(mover.MoveTowards(new Vector3(0, 3, 4), 1f));
            Assert.Equal(new Vector3(0, 0.6f, 0.8f), mover.LocalPosition);
            Assert.True(mover.MoveTowards(new Vector3(0, 3, 4), 10f));
            Assert.Equal(new Vector3(0, 3, 4), mover.LocalPosition);

            // XZ ignores height when it checks arrival.
            mover.LocalPosition = Vector3.zero;
            // With the third argument true, the mover also turns to face the target: +X from the
            // origin gives a Y rotation of 90.
            Assert.False(mover.MoveTowardsXZ(new Vector3(2, 0, 0), 1f, true));
            Assert.Equal(90f, mover.LocalRotationY, 3);
            // From (1,0,0) the XZ distance to the target is about 1.001. That is more than the
            // step 0.5 and less than 1.5, and the call reports arrival.
            Assert.True(mover.MoveTowardsXZ(new Vector3(2, 5, 0.05f), 0.5f, false, 1.5f));
            mover.LocalPosition = Vector3.zero;
            // Towards (4,3,0) with step 1 the mover goes one unit along X, and Y stays 0 even
            // though the target is 3 up.
            mover.MoveTowardsXZ(new Vector3(4, 3, 0), 1f);
            Assert.Equal(new Vector3(1, 0, 0), mover.LocalPosition);

            // RotateTowards turns to a world direction under a rotated parent.
            var parent = new GameObject("Parent").transform;
            // The parent is turned 90 degrees about Y. Reparenting with worldPositionStays false
            // keeps the local rotation, so the child's world rotation picks up those 90 degrees. A
            // world RotationY of 0 after the call shows that RotateTowards aims in world space.
            parent.rotation = Quaternion.Euler(0, 90, 0);
            mover.transform.SetParent(parent, false);
            mover.RotateTowards(mover.Position + Vector3.forward, 1f);
            Assert.Equal(0f, mover.RotationY, 3);
        }

        [Fact]
        public void JObject_EventsFireAndAreRemovedOnDisable_InvokeMethodCallsByName()
        {
            var mover = new GameObject("Mover").AddComponent<Mover>();
            var got = new List<string>();
            // Hit is bound to this mover and Tick uses the default auto-remove. After
            // SetActive(false) neither fires again, while Kept, set to Never, still fires. So got
            // ends as exactly hit, tick, kept.
            mover.RegisterEntityEvent("Hit", () => got.Add("hit"));
            mover.RegisterGlobalEvent("Tick", () => got.Add("tick"));
            mover.RegisterGlobalEvent("Kept", () => got.Add("kept"), eEntityEventAutoRemove.Never);

            mover.ExecuteEvent("Hit");
            JEventHandler.ExecuteEvent("Tick");
            mover.gameObject.SetActive(false);
            mover.ExecuteEvent("Hit");
            JEventHandler.ExecuteEvent("Tick");
            JEventHandler.ExecuteEvent("Kept");
            // Kept is unregistered because it outlives the mover in the global handler table.
            JEventHandler.UnregisterEvent("Kept");

            Assert.Equal(new[] { "hit", "tick", "kept" }, got);
            Assert.Equal(14, mover.InvokeMethod("Twice", 7));
            Assert.True(mover.HasMethod("Twice"));
        }

        [Fact]
        public void JInputSystem_RaisesTouchEventsForAClickAndADrag()
        {
            new GameObject("Input").AddComponent<JInputSystem>();
            var got = new List<string>();
            // Since C# 5, foreach gives each iteration its own name variable, so each handler adds
            // its own event name. The cast to Action picks the parameterless overload.
            foreach (var name in new[] { JEvents.OnTouchDown, JEvents.OnTouchUp, JEvents.OnTouchClick, JEvents.OnTouchDrag })
                JEventHandler.RegisterEvent(name, (Action)(() => got.Add(name)));

            // Press and release at one point, each in its own frame, give down, up and click in
            // that order.
            Player.SetMouse(new Vector3(100, 100));
            Player.PressMouse(0);
            Player.RunFrame();
            Player.ReleaseMouse(0);
            Player.RunFrame();
            Assert.Equal(new[] { "OnTouchDown", "OnTouchUp", "OnTouchClick" }, got);

            got.Clear();
            // Moving 50 pixels between press and release gives a drag event and no click.
            // MouseDragging is still true after the release.
            Player.PressMouse(0);
            Player.RunFrame();
            Player.SetMouse(new Vector3(150, 100));
            Player.RunFrame();
            Player.ReleaseMouse(0);
            Player.RunFrame();
            Assert.Equal(new[] { "OnTouchDown", "OnTouchDrag", "OnTouchUp" }, got);
            Assert.True(JInputSystem.MouseDragging);
            foreach (var name in new[] { JEvents.OnTouchDown, JEvents.OnTouchUp, JEvents.OnTouchClick, JEvents.OnTouchDrag })
                JEventHandler.UnregisterEvent(name);
        }

        [Fact]
        public void JScheduler_FiresOnceAfterItsTime_PlayArmsAgain_StopCancels()
        {
            int fired = 0;
            // The event fires once: nothing after 0.4 s, once when the total reaches 0.6 s, and
            // not again over the next second. Play re-arms it for another 0.5 s. Play followed by
            // Stop fires nothing.
            var ev = JScheduler.Instance.Schedule(0.5f, () => fired++);

            Player.RunSeconds(0.4f);
            Assert.Equal(0, fired);
            Player.RunSeconds(0.2f);
            Assert.Equal(1, fired);
            Player.RunSeconds(1f);
            Assert.Equal(1, fired);

            ev.Play();
            Player.RunSeconds(0.6f);
            Assert.Equal(2, fired);

            ev.Play();
            ev.Stop();
            Player.RunSeconds(1f);
            Assert.Equal(2, fired);
        }

        [Fact]
        public void JHeadUpDisplay_FollowsItsTargetHidesOnTimerAndFadesByDistance()
        {
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var prefab = new GameObject("Hud_O", typeof(RectTransform));
            // The prefab is made inactive before AddComponent. That way the stub's AddComponent
            // does not awaken the JHeadUpDisplay on the prefab itself.
            prefab.SetActive(false);
            prefab.AddComponent<JHeadUpDisplay>();
            prefab.transform.SetParent(new GameObject("Prefabs").transform);
            prefab.SetActive(true);
            // The prefab's own active flag is back on, but its inactive parent keeps it inactive
            // in the hierarchy.
            prefab.transform.parent.gameObject.SetActive(false);
            Player.RegisterPrefab("Hud_O", prefab);
            var target = new GameObject("Target").transform;

            // Result waits on the test thread, and no frames run meanwhile. This relies on MakeHud
            // finishing without further frames.
            var hud = JHeadUpDisplayManager.Instance.MakeHud(eHudType.Overlay2D, "Hud_O", target).Result;
            Player.RunFrame();

            var canvas = JHeadUpDisplayManager.Instance.GetHudCanvas(eHudType.Overlay2D);
            Assert.Same(canvas.transform, hud.transform.parent);
            // The z of 10 matches the target's distance in front of the camera, which sits at z
            // -10.
            Assert.Equal(new Vector3(640, 360, 10), hud.transform.position);
            target.position = new Vector3(1, 0, 0);
            Player.RunFrame();
            Assert.True(hud.transform.position.x > 640);

            // A world HUD's alpha falls from 1 at the fade distance to 0 two units past it.
            var world = JHeadUpDisplayManager.Instance.GetHudCanvas(eHudType.World3D);
            // The private fade distance is set by reflection to 9.5. The target is 10 from the
            // camera, 0.5 past that distance, so alpha is 1 - 0.5 / 2 = 0.75.
            typeof(JHeadUpDisplayCanvas).GetField("_fadeDistance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(world, 9.5f);
            target.position = Vector3.zero;
            var worldHud = JHeadUpDisplayManager.Instance.MakeHud(world, "Hud_O", target).Result;
            Player.RunFrame();
            Assert.Equal(0.75f, worldHud.GetComponent<CanvasGroup>().alpha, 2);

            // With a timer of 0.1, running 0.2 s of frames is enough for the HUD to switch itself
            // off.
            hud.Timer = 0.1f;
            Player.RunSeconds(0.2f);
            Assert.False(hud.gameObject.activeSelf);
        }

        [Fact]
        public void GameHelpers_ReadCsvLinesCountStarsAndRotateUI()
        {
            Directory.CreateDirectory(Path.Combine(DataPath, "Resources"));
            File.WriteAllLines(Path.Combine(DataPath, "Resources/desc.csv"), new[] { "a,1", "b,2" });
            // Keys are zero-based line indexes and values are whole lines, not split at commas.
            Assert.Equal(new Dictionary<int, string> { { 0, "a,1" }, { 1, "b,2" } }, DhoGameUtil.LoadCSVFile("desc.csv"));

            Assert.Equal(new[] { 0, 1, 1, 2, 3 }, new[] { 0, 1, 15, 16, 31 }.Select(DhoNetDataCenter.StarCount));

            var rotate = new GameObject("Spinner").AddComponent<JRotateUI>();
            rotate.Speed = 90f;
            // 90 degrees per second over 0.5 s gives 45 about Z, checked to one decimal place.
            Player.RunSeconds(0.5f);
            Assert.Equal(45f, rotate.transform.eulerAngles.z, 1);
        }
    }
}
