/*
 * Extension helpers: awaiting a web request, running an action per item, fetching or adding a
 * component, and raising a named event through JEventHandler.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace Zensator {
    public static class ExtensionMethods {
        /// <summary>
        /// The compiler's await pattern finds this method, so a UnityWebRequestAsyncOperation can
        /// be awaited directly in async methods.
        /// </summary>
        public static UnityWebRequestAwaiter GetAwaiter(
            this UnityWebRequestAsyncOperation asyncOp ) {
            return new UnityWebRequestAwaiter( asyncOp );
        }

        public static void ForEach<T>( this System.Collections.Generic.IEnumerable<T> source, System.Action<T> action ) {
            foreach( T item in source )
                action( item );
        }

        public static T GetOrAddComponent<T>( this GameObject go ) where T : Component {
            T component = go.GetComponent<T>();
            // Unity's overloaded null comparison treats a destroyed component as missing, so a new
            // one is added.
            return component != null ? component : go.AddComponent<T>();
        }

        /// <summary>
        /// Raises the entity event of that name on the component's GameObject.
        /// </summary>
        public static void ExecuteEvent( this Component component, string eventName ) {
            JEventHandler.ExecuteEvent( component.gameObject, eventName );
        }
    }
}
