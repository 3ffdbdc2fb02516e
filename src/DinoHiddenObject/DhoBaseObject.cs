/*
 * Base MonoBehaviour that gives subclasses shortcut properties to the DhoRoot singleton's lobby
 * scene, main-game scene and main-game window, plus a coroutine-based delayed callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    public class DhoBaseObject : MonoBehaviour
    {
        public DhoRoot                  Root { get { return DhoRoot.Instance; } }
        public DhoScene_Lobby           Scene_Lobby { get { return Root.Scene_Lobby; } }
        public DhoScene_MainGame        Scene_MainGame { get { return Root.Scene_MainGame; } }
        public DhoWindow_MainGame       Window_MainGame { get { return Scene_MainGame.Setting.Window_MainGame; } }

        /// <summary>
        /// The callback fires after delay seconds of scaled time; if this object is deactivated or
        /// destroyed first, the coroutine stops and the callback never runs.
        /// </summary>
        public void DelayRun(float delay, Action callback)
        {
            StartCoroutine(coroutine_delay(delay, callback));
        }

        IEnumerator coroutine_delay(float delay, Action callback)
        {
            yield return new WaitForSeconds(delay);
            callback.Invoke();
        }
    }
}
