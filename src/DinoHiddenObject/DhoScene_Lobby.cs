/*
 * Lobby scene that shows its lobby window object while enabled and hides it when disabled; each
 * toggle skips an unassigned window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoHiddenObject
{
	public class DhoScene_Lobby : JScene
	{
		public GameObject Window_Lobby;

		public override void OnEnable()
		{
			base.OnEnable();

			if (Window_Lobby != null)
				Window_Lobby.SetActive(true);
		}

		public override void OnDisable()
		{
			base.OnDisable();

			if (Window_Lobby != null)
				Window_Lobby.SetActive(false);
		}

		/// <summary>
		///		윈도우 활성화 시키기
		/// </summary>
		public void WindowActive(bool active)
		{
            if (Window_Lobby != null)
                Window_Lobby.SetActive(active);
        }

        /// <summary>
        /// Hides JScene's Update with an empty body.
        /// </summary>
        public new void  Update()
        {

        }
    }
}
