namespace Zensator
{
    using System.Linq;
    using System.Threading.Tasks;
    using UnityEngine;

    public class JSceneManager : JSingleton<JSceneManager>
    {
        /// <summary>
        /// Switches, before it returns, to the JScene of that name among those under this object,
        /// inactive ones included; the others are switched off.
        /// </summary>
        public Task ChangeScene(string sceneName)
        {
            JScene[] scenes = GetComponentsInChildren<JScene>(true);
            JScene next = scenes.FirstOrDefault(s => s.name == sceneName);
            if (next == null)
            {
                Debug.LogError($"[JSceneManager] ChangeScene - no scene named {sceneName}");
                return Task.CompletedTask;
            }

            foreach (JScene scene in scenes.Where(s => s != next))
                scene.gameObject.SetActive(false);

            next.gameObject.SetActive(true);
            return Task.CompletedTask;
        }
    }
}
