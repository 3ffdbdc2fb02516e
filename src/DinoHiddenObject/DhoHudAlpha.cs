/*
 * Fades its CanvasGroup in after a delay and resumes the main-game level whenever this HUD is
 * disabled.
 */
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
	public class DhoHudAlpha : MonoBehaviour {

        public CanvasGroup canvasGroup;

        public float Timer;

        void Start ()
        {
            if(canvasGroup == null)
            {
                canvasGroup = gameObject.GetOrAddComponent<CanvasGroup>();
            }
            else
            {
                // An assigned group is replaced by this object's own CanvasGroup, which is null if
                // the assigned one sits on another object.
                canvasGroup = gameObject.GetComponent<CanvasGroup>();

            }

            
        }
        public void OnDisable()
        {
            // Leaving this HUD resumes the current level; this throws if the main game scene
            // instance does not exist.
            DhoScene_MainGame.Instance.ResumeLevel();
        }
        void Update ()
        {
           
        }

        /// <summary>
        /// Call once per frame: Timer only grows, so with delayTime 2 alpha starts rising by
        /// deltaTime per call after 2 seconds and reaches 1 about a second later.
        /// </summary>
        public void DampingAlpha(float delayTime)
        {
            Timer += Time.deltaTime;

            if(delayTime <= Timer)
            {
                if (gameObject.GetComponent<CanvasGroup>().alpha  < 1)
                {
                    gameObject.GetComponent<CanvasGroup>().alpha += Time.deltaTime;

                }

            }
                
                    
            
        }
	}
}
