using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Zensator {

    /// <summary>
    /// UnityWebRequest에 대한 Awaiter(await에서 사용)를 제공합니다.
    /// </summary>
    public class UnityWebRequestAwaiter: INotifyCompletion {
        UnityWebRequestAsyncOperation asyncOp;
        Action continuation;

        public UnityWebRequestAwaiter( UnityWebRequestAsyncOperation asyncOp ) {
            this.asyncOp = asyncOp;
            asyncOp.completed += OnRequestCompleted;
        }

        /// <summary>
        /// When this returns true, await continues straight away and OnCompleted is never called.
        /// </summary>
        public bool IsCompleted {
            get {
                return asyncOp.isDone;
            }
        }

        public void GetResult() {
        }

        /// <summary>
        /// Stores the continuation that OnRequestCompleted invokes once the request finishes.
        /// </summary>
        public void OnCompleted( Action continuation ) {
            this.continuation = continuation;
        }

        void OnRequestCompleted( AsyncOperation obj ) {
            // Raised at once when the request was already done; await then goes on by itself.
            continuation?.Invoke();
        }
    }
}
