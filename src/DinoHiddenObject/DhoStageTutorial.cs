/*
 * Paged tutorial panel. Each child of Contants is a page and each child of Dots is its page
 * indicator. Index marks the current page. Sprites[0] draws the current dot and Sprites[1] the
 * others, and Close hands control back to the tutorial window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace Zensator.DinoHiddenObject
{
    public class DhoStageTutorial : MonoBehaviour
    {
        [Serializable]
        public class NSetting
        {
            public GameObject Contants;
            public GameObject Dots;
            public int Index;
        }

        [Serializable]
        public class NCashingResourcese
        {
            public Sprite[] Sprites;
        }

        public NSetting Setting = new NSetting();
        public NCashingResourcese CashingResourcese = new NCashingResourcese();

        private void Awake()
        {
            // Only the first dot is marked at start; the pages' initial visibility comes from the
            // scene.
            Setting.Dots.transform.GetChild(0).GetComponent<Image>().sprite = CashingResourcese.Sprites[0];
        }

        public void OnLeftPage()
        {
            // Stops at page 0, so Index never goes negative.
            if(Setting.Index < 1)
            {
                return;
            }
            Setting.Index--;
            ActivePage();
        }

        public void OnRightPage()
        {
            // With 4 pages, Index stops at 3.
            if(Setting.Index >= Setting.Contants.transform.childCount - 1)
            {
                return;
            }
            Setting.Index++;
            ActivePage();
        }

        /// <summary>
        /// Shows only the page at Index and hides the rest. Dots needs at least as many children as
        /// Contants, since both are indexed by the same i.
        /// </summary>
        public void ActivePage()
        {
            for (int i = 0; i < Setting.Contants.transform.childCount; i++)
            {
                if (Setting.Index == i)
                {
                    Setting.Contants.transform.GetChild(i).gameObject.SetActive(true);
                    Setting.Dots.transform.GetChild(i).GetComponent<Image>().sprite = CashingResourcese.Sprites[0];
                }
                else
                {
                    Setting.Contants.transform.GetChild(i).gameObject.SetActive(false);
                    Setting.Dots.transform.GetChild(i).GetComponent<Image>().sprite = CashingResourcese.Sprites[1];
                }
            }
        }

        public void Close()
        {
            // Destroy takes effect at the end of the frame, so the window call below still runs.
            Destroy(this.gameObject);
            DhoWindow_StageTutorial.Instance.DestroyStageTutorial();
        }
    }
}
