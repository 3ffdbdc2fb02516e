/*
 * Openable prop driven by an Animator. A click moves it from Idle or Close to Open, or from Open
 * to Close, and fires the matching trigger. An Open state schedules a return to Close five seconds
 * later. PrevAniState holds the state set by the last SetState, so a click is ignored while the
 * state has not changed since then, for example while the prop is still Open before the scheduled
 * close runs.
 */
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    public class DhoStageInteractive : DhoBaseObject
    {
        [System.Serializable]
        public class NSetting
        {
            public eAnimationState AniState;
            public eAnimationState PrevAniState;  // 새로 셋팅한 상태와 이전의 상태를 비교하기 위한 값
            public Animator AnimatorController;
        }
        public NSetting Setting = new NSetting();

        /// <summary>
        /// Kept after the first SetTimeState, so later calls replay the same event instead of
        /// scheduling another.
        /// </summary>
        private JScheduledEvent ScheduleInst;

        public void Awake()
        {
            if (!Setting.AnimatorController)
                Setting.AnimatorController = GetComponent<Animator>();
            Setting.AniState = eAnimationState.Idle;
            // Max differs from Idle, so the first click passes the repeat check.
            Setting.PrevAniState = eAnimationState.Max;
        }

        private void OnEnable()
        {
           
        }

        private void OnDisable()
        {
            
        }
        public void Update()
        {
           
        }
        /// <summary>
        /// 인터렉티브 오브젝트를 클릭시 각 상태를 결정해주는 함수
        /// </summary>
        public void SetState()
        {
            if (Setting.AniState == Setting.PrevAniState)
                return;

            switch (Setting.AniState)
            {
                case eAnimationState.Idle:
                    Setting.AniState = eAnimationState.Open;
                    Setting.AnimatorController.SetTrigger("Open");
                    // Only the first opening from Idle updates the main window's interactive UI
                    // for this prop.
                    DhoWindow_MainGame.Instance.ChangeColorInteractiveUIOfTexture(gameObject);
                    break;
                case eAnimationState.Open:
                    Setting.AniState = eAnimationState.Close;
                    Setting.AnimatorController.SetTrigger("Close");
                    break;
                case eAnimationState.Close:
                    Setting.AniState = eAnimationState.Open;
                    Setting.AnimatorController.SetTrigger("Open");
                        break;
                default:
                    break;
            }
            if(Setting.AniState == eAnimationState.Open)
            {
                SetTimeState(5f, "Close");
            }
            Setting.PrevAniState = Setting.AniState;
        }
        /// <summary>
        /// 클릭시 호출되는 함수
        /// </summary>
        public void SetTimeState(float time, string aniName)
        {
            if (ScheduleInst != null)
            {
                // The time and animation name passed on later calls are not used. The stored event
                // keeps those from the first call.
                ScheduleInst.Play();
                return;
            }

            ScheduleInst = JScheduler.Instance
                .Schedule(time, () =>
                {
                    switch(aniName)
                    {
                        case "Idle":
                            Setting.AniState = eAnimationState.Idle;
                            break;
                        case "Close":
                            Setting.AniState = eAnimationState.Close;
                            break;
                        case "Open":
                            Setting.AniState = eAnimationState.Open;
                            break;

                    }
                    // Without an Animator, the event is stopped after the state change.
                    if (Setting.AnimatorController)
                        Setting.AnimatorController.SetTrigger(aniName);
                    else
                        ScheduleInst.Stop();
                });
        }
    }
}
