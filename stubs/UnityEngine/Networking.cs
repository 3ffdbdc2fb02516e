// Stand-in for UnityEngine.Networking's UnityWebRequest: Get of a file path (or file:// URL) is read
// on a worker thread; the next frame of the main loop then turns isDone true and raises `completed`.
// There is no network here: other URLs end with no data.
namespace UnityEngine.Networking
{
    using System;
    using System.IO;
    using System.Threading;

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            lock (Player.s_Requests) Player.s_Requests.Add(op);
            new Thread(() =>
            {
                try
                {
                    downloadHandler.data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                }
                catch (Exception)
                {
                    // A failed request keeps no data.
                }
                op.SetWorkDone();
            }) { IsBackground = true }.Start();
            return op;
        }

        public void Dispose() { }
    }
}
