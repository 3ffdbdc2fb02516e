/*
 * Plain hidden-object mode: it keeps every base rule, including the timer, the selection check and
 * the reward steps, and only reports Normal as its GameMode.
 */
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    /// <summary>
    /// 일반 모드
    /// </summary>
    public class DhoStageGameMode_Normal : DhoStageGameMode
    {
        [System.Serializable]
        public class NNormalModeSetting
        {
        }
        public NNormalModeSetting NormalModeSetting;

        #region props
        public override eGameMode GameMode { get { return eGameMode.Normal; } }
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
    }
}
