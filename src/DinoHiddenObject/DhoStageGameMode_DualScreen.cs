/*
 * Dual-screen mode: a valid pick is marked found, the O marker is shown on the screen whose index
 * came with the click, and the shared reward steps run. The picked object passes through slot 1 of
 * a two-slot array, which is cleared after every success.
 */
using System;
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    public class DhoStageGameMode_DualScreen : DhoStageGameMode
    {
        [System.Serializable]
        public class NNormalModeSetting
        {
        }
        public NNormalModeSetting NormalModeSetting;

        protected DhoStageObject[] _selectedObjects = new DhoStageObject[2];

        #region props
        public override eGameMode GameMode { get { return eGameMode.DualScreen; } }
        
        /// <summary>
        /// The index is the screen index passed from the clicking screen, so it must be a valid
        /// position in the level's screen list.
        /// </summary>
        public DhoStageGameScreen GetStageGameScreen(int index)
        {
            return StageGameLevel.StageGameScreens[index];
        }
        #endregion
        #region EVENT FUNCTIONS
        public override void Awake()
        {
            base.Awake();
        }
        public override void OnEnable()
        {
            base.OnEnable();
        }
        #endregion

        public override bool OnObjectSelected(DhoStageObject selectedObject, int screenIndex)
        {
            bool result = false;

            if (selectedObject != null)
            {
                if (selectedObject.ToFindObject && !selectedObject.UserFound)
                {
                    _selectedObjects[1] = selectedObject;

                    if (_selectedObjects[1] != null)
                    {
                        _selectedObjects[1].OnUserFound();
                        result = true;
                    }
                }
            }

            if (result)
            {
                DhoGameSound.PlayEffect_FindItem();

                // The HUD goes to the clicked screen, not to screen 0 as in the base mode, and is
                // held for one second.
                GetStageGameScreen(screenIndex).SetHeadUpDisplay(eHeadUpDisplayType.O, _selectedObjects[1]);
                GetStageGameScreen(screenIndex).GetHeadUpDisplay(eHeadUpDisplayType.O).Timer = 1f;
                // Clearing both slots leaves no reference to the found object between clicks.
                _selectedObjects[0] = _selectedObjects[1] = null;

                DoSomethingAfterObjectFound(selectedObject);
            }

            return result;
        }

    }
}
