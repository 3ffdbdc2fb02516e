/*
 * Runs actions after a delay in seconds, counted down by JScheduler.Update with Time.deltaTime.
 * Each JScheduledEvent keeps its scheduler, delay and action. Play resets its countdown and arms
 * it; Stop disarms it. Update disarms an event just before firing it, so it fires once per Play.
 * Nothing counts down unless Update runs each frame.
 */
namespace Zensator
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// An action that JScheduler runs once its time has passed.
    /// </summary>
    public class JScheduledEvent
    {
        private readonly JScheduler _scheduler;
        private readonly float _time;
        private readonly Action _action;
        internal float Remaining;

        internal JScheduledEvent(JScheduler scheduler, float time, Action action)
        {
            _scheduler = scheduler;
            _time = time;
            _action = action;
        }

        /// <summary>
        /// Arms the event again with its own time and action.
        /// </summary>
        public void Play()
        {
            // Playing an armed event restarts its countdown; Arm's Contains check keeps it from
            // being listed twice.
            Remaining = _time;
            _scheduler.Arm(this);
        }

        public void Stop()
        {
            _scheduler.Disarm(this);
        }

        internal void Fire()
        {
            _action();
        }
    }

    public class JScheduler : JSingleton<JScheduler>
    {
        private readonly List<JScheduledEvent> _events = new List<JScheduledEvent>();

        public JScheduledEvent Schedule(float seconds, Action action)
        {
            var ev = new JScheduledEvent(this, seconds, action);
            ev.Play();
            return ev;
        }

        internal void Arm(JScheduledEvent ev)
        {
            if (!_events.Contains(ev))
                _events.Add(ev);
        }

        internal void Disarm(JScheduledEvent ev)
        {
            _events.Remove(ev);
        }

        public void Update()
        {
            // Iterates a copy so actions can schedule, play or stop events. Events armed here
            // start counting on the next Update.
            foreach (var ev in _events.ToArray())
            {
                // A 0.5 s delay at 0.2 s frames leaves 0.3, then 0.1, then -0.1, so it fires on
                // the third Update. A delay of zero or less fires on the first.
                ev.Remaining -= Time.deltaTime;
                if (ev.Remaining > 0)
                    continue;

                // Removed before firing so the action can call Play to rearm itself. A throwing
                // action is logged, and the other events still run.
                _events.Remove(ev);
                try
                {
                    ev.Fire();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
