/*
 * Passes the attached camera's rendered image through a material built from "Hidden/GrayShader",
 * creating the material in Awake and destroying it in OnDestroy.
 */
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    public class MyGrayScale : MonoBehaviour
    {

        private Material img_Effect;

        private void Awake()
        {
            img_Effect = new Material(Shader.Find("Hidden/GrayShader"));
        }

        private void OnDestroy()
        {
            Destroy(img_Effect);
        }

        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination, img_Effect);
        }
    }
}
