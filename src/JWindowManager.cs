namespace Zensator
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class JWindowManager : JSingleton<JWindowManager>
    {
        private Image _cover;

        /// <summary>
        /// Covers the screen over the first half of the time, runs the action, and uncovers it over
        /// the second half.
        /// </summary>
        public void FadeOutIn(float seconds, Action action)
        {
            StartCoroutine(fadeOutIn(seconds, action));
        }

        IEnumerator fadeOutIn(float seconds, Action action)
        {
            Image cover = getCover();
            cover.gameObject.SetActive(true);
            for (float t = 0; t < seconds / 2; t += Time.deltaTime)
            {
                setAlpha(cover, t / (seconds / 2));
                yield return null;
            }
            setAlpha(cover, 1);

            action();

            for (float t = 0; t < seconds / 2; t += Time.deltaTime)
            {
                yield return null;
                setAlpha(cover, 1 - t / (seconds / 2));
            }
            cover.gameObject.SetActive(false);
        }

        static void setAlpha(Image image, float alpha)
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }

        // A black image the size of the screen, on top of the first canvas.
        Image getCover()
        {
            if (_cover == null)
            {
                GameObject go = new GameObject("FadeCover", typeof(RectTransform));
                Canvas canvas = FindObjectOfType<Canvas>();
                if (canvas != null)
                    go.transform.SetParent(canvas.transform, false);
                JUtil.FitToScreen((RectTransform)go.transform);
                _cover = go.AddComponent<Image>();
                _cover.color = new Color(0, 0, 0, 0);
            }
            return _cover;
        }
    }
}
