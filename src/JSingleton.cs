namespace Zensator
{
    using System;
    using UnityEngine;

    using UnityObject = UnityEngine.Object;

    // Enforce Singleton pattern
    public abstract class JSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Statics in a generic class exist once per closed type, so each T has its own instance
        /// and its own quit flag.
        /// </summary>
        private static T _instance = null;
        static object _syncobj = new object();
        static bool _appIsClosing = false;

        public static T Instance
        {
            get
            {
                // prevent creating new object while quitting game
                // when objects are destroyed
                if (_appIsClosing)
                    return null;

                // Request by multiple threads - use lock
                lock (_syncobj)
                {
                    // Create new instance If it wasn't created yet
                    if (_instance == null)
                    {
                        // An instance already in the scene is reused. If there are several, the
                        // first found wins and an error is logged.
                        T[] comp = UnityObject.FindObjectsOfType<T>();
                        if (comp.Length > 0)
                            _instance = comp[0];

                        if (comp.Length > 1)
                            Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");

                        // It's the first created object
                        if (_instance == null)
                        {
                            // Create the game object
                            string go_name = typeof(T).ToString(); // namespace problem on this line. use combine class name and namespace
                            GameObject go = GameObject.Find(go_name);
                            if (go == null)
                                go = new GameObject(go_name);


                            // Make instance persisted.
                            // Do not destroy this component on scene change. All childs are persisted too...
                            DontDestroyOnLoad(go);

                            // Add component to the game object
                            _instance = go.AddComponent<T>();
                        }
                    }

                    return _instance;
                }
            }
        }

        protected virtual void OnApplicationQuit()
        {
            _appIsClosing = true;
        }
    }
}
