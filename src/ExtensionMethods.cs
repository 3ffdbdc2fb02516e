using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Zensator {
    public static class ExtensionMethods {
        /// <summary>
        /// Lets a UnityWebRequestAsyncOperation be awaited directly. Each await creates a new
        /// awaiter that subscribes to the operation's completed event.
        /// </summary>
        public static UnityWebRequestAwaiter GetAwaiter(
            this UnityWebRequestAsyncOperation asyncOp ) {
            var awaiter = new UnityWebRequestAwaiter( asyncOp );
            return awaiter;
        }
    }
}
