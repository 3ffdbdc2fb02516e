// Stand-in for UnityEngine.Networking's UnityWebRequest: Get of a file path (or file:// URL) is read
// on a worker thread; isDone turns true when the bytes are there and `completed` is raised afterwards
// on the main loop. There is no network here: other URLs end with an error.
namespace UnityEngine.Networking
{
    using System;
    using System.IO;
    using System.Threading;

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            lock (Player.s_Requests) Player.s_Requests.Add(op);
            new Thread(() =>
            {
                try
                {
                    if (url.Contains("://") && !url.StartsWith("file://"))
                        throw new IOException("Cannot connect to destination host");
                    downloadHandler.data = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                op.SetDone();
            }) { IsBackground = true }.Start();
            return op;
        }

        public void Dispose() { }
    }
}
