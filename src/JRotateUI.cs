/*
 * Spins its object about the local forward axis at Speed degrees per second, every frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zensator {
    public class JRotateUI : MonoBehaviour
    {
        public float Speed = 10f;

        void Update()
        {
            transform.Rotate(Vector3.forward, Speed * Time.deltaTime);
        }
    }
}
