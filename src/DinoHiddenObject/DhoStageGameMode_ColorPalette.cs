/*
 * Colour-matching mode: a pick counts only when the object is a still-unfound target whose
 * ColorType equals the colour set through CurrentColorType. Unlike the base rule, a successful
 * pick here only marks the object found. No HUD, sound, score or item popup follows.
 */
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    // 알록달록 맞추기 모드

    public class DhoStageGameMode_ColorPalette : DhoStageGameMode
    {
        [System.Serializable]
        public class NColorPaletteSetting
        {
            // 알파값을 받을 카메라
            public Camera RTCam;
        }
        public NColorPaletteSetting ColorPaletteSetting;

        protected eColorType _currentColorType;

        #region props
        public override eGameMode GameMode
        {
            get { return eGameMode.ColorPalette; }
        }

        public eColorType CurrentColorType { get { return _currentColorType; } set { _currentColorType = value; } }

        #endregion

        #region EVENT FUNCTIONS
        // Use this for initialization
        public override void Awake()
        {
            base.Awake();
        }

        public override void OnEnable()
        {
            base.OnEnable();
        }
        private void Update()
        {
        }
        #endregion


        /// <summary>
        /// The value of CurrentColorType at click time decides which coloured targets can be found;
        /// a target of another colour stays unfound and the pick returns false.
        /// </summary>
        public override bool OnObjectSelected(DhoStageObject selectedObject, int screenIndex)
        {
            bool result = false;
            if (selectedObject != null)
            {
                if (selectedObject.ToFindObject && !selectedObject.UserFound
                    && _currentColorType == selectedObject.ColorType)
                {
                    selectedObject.OnUserFound();
                    result = true;
                }
            }
            return result;
        }
    }
}
