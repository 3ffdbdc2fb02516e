/*
 * Static helpers for unique ids, UI and transform setup, binary and JSON files, blocking waits,
 * screen raycasts, and reading a stage number from the page URL. Each helper stands alone; the
 * only shared state is the id counter.
 */
namespace Zensator
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Newtonsoft.Json;
    using UnityEngine;
    using UnityEngine.EventSystems;

    public static class JUtil
    {
        static long s_lastId;

        public static long CreateUniqueId()
        {
            // Interlocked gives distinct ids across threads. The first id is 1, and the counter
            // restarts with the process.
            return Interlocked.Increment(ref s_lastId);
        }

        /// <summary>
        /// Sizes a UI object to the whole screen, centred on it.
        /// </summary>
        public static void FitToScreen(RectTransform rect)
        {
            // Sets the world position to the screen centre, so 1920x1080 gives (960, 540, 0).
            // sizeDelta equals the full size only when the anchors meet at one point.
            rect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
        }

        public static void ResetTransform(Transform transform, bool scale = true)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            if (scale)
                transform.localScale = Vector3.one;
        }

        #region Files
        public static void SerializeBinary(string filename, object graph)
        {
            // GetFullPath ensures even a bare file name has a directory to create. CreateDirectory
            // does nothing if the directory exists, and File.Create overwrites an existing file.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            using (FileStream stream = File.Create(filename))
            {
                JSerialization.Serialize(stream, graph);
            }
        }

        public static T DeserializeBinary<T>(string filename)
        {
            using (FileStream stream = File.OpenRead(filename))
            {
                return JSerialization.Deserialize<T>(stream);
            }
        }

        public static T DeserializeBinary<T>(byte[] data)
        {
            // Same reader as the file overload, over bytes already in memory.
            using (MemoryStream stream = new MemoryStream(data))
            {
                return JSerialization.Deserialize<T>(stream);
            }
        }

        public static void WriteAllText(string filename, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            File.WriteAllText(filename, text);
        }

        public static string ToJson(object obj)
        {
            // Indented output, readable when written with WriteAllText.
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
        #endregion

        /// <summary>
        /// Blocks the calling thread until the operation is done.
        /// </summary>
        public static void WaitSync(AsyncOperation operation)
        {
            // Polls isDone every millisecond and does nothing else on the calling thread
            // meanwhile.
            while (!operation.isDone)
                Thread.Sleep(1);
        }

        #region Raycast
        public static bool RaycastScreen(Camera camera, Vector3 screenPos, out RaycastHit hit)
        {
            return Physics.Raycast(camera.ScreenPointToRay(screenPos), out hit);
        }

        public static RaycastHit[] RaycastAllScreen(Camera camera, Vector3 screenPos, string layerName = null)
        {
            // A null name keeps Unity's default layers (all but Ignore Raycast); a name restricts
            // the cast to that one layer.
            int layerMask = layerName == null ? Physics.DefaultRaycastLayers : LayerMask.GetMask(layerName);
            // RaycastAll returns hits in no guaranteed order, unlike RaycastScreen, which reports
            // the nearest.
            return Physics.RaycastAll(camera.ScreenPointToRay(screenPos), float.PositiveInfinity, layerMask);
        }

        public static bool IsPointerOverUI()
        {
            // With no EventSystem in the scene, the pointer counts as not over UI.
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }
        #endregion

        /// <summary>
        /// The "stage" query value of the page URL, or 0.
        /// </summary>
        public static int GetStageInUrl()
        {
            // absoluteURL is empty outside a web build, so the method returns 0 there.
            string url = Application.absoluteURL ?? "";
            int query = url.IndexOf('?');
            if (query < 0)
                return 0;

            // "?a=1&stage=3" splits into "a=1" and "stage=3", giving "3". A bare "stage" or
            // "stage=x=y" is skipped, and values are not URL-decoded.
            string value = url.Substring(query + 1).Split('&')
                .Select(p => p.Split('='))
                .Where(p => p.Length == 2 && p[0] == "stage")
                .Select(p => p[1]).FirstOrDefault();
            int stage;
            // A missing or non-numeric value, such as "stage=" or "stage=3#top", yields 0.
            return int.TryParse(value, out stage) ? stage : 0;
        }
    }
}
