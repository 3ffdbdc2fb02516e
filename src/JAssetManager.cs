/*
 * Loads a prefab from Resources by key and instantiates it with the given position, rotation and
 * parent. The result comes back as an already completed Task. A key with no asset logs an error
 * and completes with null.
 */
namespace Zensator
{
    using System.Threading.Tasks;
    using UnityEngine;

    public static class JAssetManager
    {
        public static eAssetType DefaultAssetType = eAssetType.UnityResources;

        /// <summary>
        /// Instantiates the prefab of that key from Resources; null when there is none.
        /// </summary>
        public static Task<GameObject> InstantiateAsync(string key, Vector3 position, Quaternion rotation, Transform parent, bool trackHandle)
        {
            GameObject prefab = Resources.Load<GameObject>(key);
            if (prefab == null)
            {
                Debug.LogError($"[JAssetManager] InstantiateAsync - no asset {key}");
                return Task.FromResult<GameObject>(null);
            }
            return Task.FromResult(Object.Instantiate(prefab, position, rotation, parent));
        }
    }
}
