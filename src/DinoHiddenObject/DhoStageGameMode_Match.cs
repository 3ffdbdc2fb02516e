/*
 * Pair-matching mode: two picks in a row are compared by ObjectId, and a matching pair is marked
 * found together. CurrentObject holds the first pick and NextObject the second. While both are
 * set, a one-second scheduled callback is pending and further picks are ignored until it clears
 * them. On enable, any object name that occurs only once on screen 0 is marked found in advance,
 * so only pairable objects stay in play.
 */
using System;
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    public class DhoStageGameMode_Match : DhoStageGameMode
    {
        [System.Serializable]
        public class NNormalModeSetting
        {
        }
        public NNormalModeSetting NormalModeSetting;

        private DhoStageObject NextObject;
        private DhoStageObject CurrentObject;

        /// <summary>
        /// Set in the Inspector. DhoStageGameScreen's hint highlights only objects whose ObjectId
        /// is at or below this value.
        /// </summary>
        public int MatchObjectMaxID;
        #region props
        public override eGameMode GameMode { get { return eGameMode.Match; } }
        #endregion
        #region EVENT FUNCTIONS
        public override void Awake()
        {
            base.Awake();
        }
        public override void OnEnable()
        {
            base.OnEnable();
            // Example: counts {Egg: 2, Bone: 1} leave both Eggs in play and mark the single Bone
            // as found.
            foreach (var row in StageGameScreen.ToFindObjectsMaxCount)
            {
                if (row.Value == 1)
                {
                    foreach (var childObject in StageGameScreen.ToFindObjects)
                    {
                        if (childObject.name.CompareTo(row.Key) == 0)
                        {
                            childObject.UserFound = true;
                        }
                    }
                }
            }
        }

        public void OnDisable()
        {
            StageGameScreen.GetHeadUpDisplay(
                eHeadUpDisplayType.X).gameObject.SetActive(false);
            StageGameScreen.GetHeadUpDisplay(
                eHeadUpDisplayType.O).gameObject.SetActive(false);
            StageGameScreen.GetHeadUpDisplay(
                eHeadUpDisplayType.Succeed).gameObject.SetActive(false);
        }
        #endregion
        public override bool OnObjectSelected(DhoStageObject selectedObject, int screenIndex)
        {
            bool returnValue = false;
            // Clicking the first pick again does nothing.
            if (CurrentObject == selectedObject)
            {
                return returnValue;
            }
            if (CurrentObject && NextObject)
            {
                return returnValue;
            }
            if (CurrentObject == null)
            {
                CurrentObject = selectedObject;
                print("현재" + CurrentObject.name);
                StageGameScreen.SetHeadUpDisplay(eHeadUpDisplayType.O, CurrentObject, -1f);
            }
            else if (CurrentObject)
            {
                NextObject = selectedObject;
                print("다음" + NextObject.name);
                // Returns true as soon as the ids match, although both objects are marked found
                // only when the one-second callback runs.
                if (CurrentObject.ObjectId == NextObject.ObjectId)
                {
                    DhoGameSound.PlayEffect_FindItem();
                    returnValue = true;
                    StageGameScreen.SetHeadUpDisplay(eHeadUpDisplayType.Succeed, NextObject, -1f);
                    JScheduler.Instance
                        .Schedule(1f, () =>
                        {
                            // The callback acts only if both slots are still filled when it fires.
                            if (CurrentObject && NextObject)
                            {
                                StageGameScreen.GetHeadUpDisplay(eHeadUpDisplayType.O).Timer = 0f;
                                StageGameScreen.GetHeadUpDisplay(eHeadUpDisplayType.Succeed).Timer = 0f;
                                CurrentObject.OnUserFound();
                                NextObject.OnUserFound();
                                NextObject = CurrentObject = null;

                                // The reward steps use the second pick of the pair.
                                DoSomethingAfterObjectFound(selectedObject);
                            }
                        });
                }
                else
                {
                    DhoGameSound.PlayEffect_WrongItem();

                    returnValue = false;
                    StageGameScreen.SetHeadUpDisplay(eHeadUpDisplayType.X, NextObject, -1f);
                    JScheduler.Instance
                        .Schedule(1f, () =>
                        {
                            // After a miss both slots are cleared, so the next click starts a new
                            // pair.
                            if (CurrentObject && NextObject)
                            {
                                StageGameScreen.GetHeadUpDisplay(eHeadUpDisplayType.O).Timer = 0f;
                                StageGameScreen.GetHeadUpDisplay(eHeadUpDisplayType.X).Timer = 0f;
                                NextObject = CurrentObject = null;
                            }
                        });
                }
            }
            return returnValue;
        }
    }
}
