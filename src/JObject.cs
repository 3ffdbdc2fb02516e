/*
 * Base MonoBehaviour that wraps its transform and GameObject in virtual properties, moves and
 * turns the object step by step, runs delayed callbacks and records which event registrations to
 * undo on its own. Each RegisterEntityEvent or RegisterGlobalEvent call forwards the handler to
 * JEventHandler and, unless told Never, records the name with its scope and trigger. OnDisable and
 * OnDestroy then call UnregisterAutoEvents for their own trigger. MoveTowards and MoveTowardsXZ
 * are meant to be called repeatedly, each call advancing one step and using the static arrival
 * checks to snap onto the target.
 */
namespace Zensator
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine;
    using UnityEngine.UI;
    using static System.ValueTuple;
    using UnityObject = UnityEngine.Object;


    public class JObject : MonoBehaviour
    {
        /// <summary>
        /// Each entry is (global scope, trigger that removes it, event name). It is created on the
        /// first auto-removable registration and set to null after destroy.
        /// </summary>
        protected List<ValueTuple<bool, eEntityEventAutoRemove, string>> _autoRemoveEventNames;
        /// <summary>
        /// Guards OnDestroy so its unregistering runs once.
        /// </summary>
        protected bool _destroyed;
        protected string _log_tag;
        /// <summary>
        /// Assigned per instance when the component is constructed, before Awake; the setter can
        /// replace it.
        /// </summary>
        protected long _guid = JUtil.CreateUniqueId();


        #region Properties

        //////////////////////////////////////////////////////////////////////////
        // [property] Properties
        //
        public virtual string LogTag
        {
            get
            {
                // Falls back to the runtime type name, so a subclass gets its own tag unless one
                // is set.
                if (_log_tag == null)
                {
                    _log_tag = GetType().Name;
                }
                return _log_tag;
            }
            set
            {
                _log_tag = value;
            }
        }

        public virtual long Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public virtual long EntityGuid
        {
            // NOTE
            // It's identifying serialized components or component on entity
            get { return Guid; }
            // Reads and writes Guid, so a subclass that overrides Guid changes this too.
            set { Guid = value; }
        }

        public virtual string Name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public virtual int Layer
        {
            get { return gameObject.layer; }
            set { gameObject.layer = value; }
        }

        public virtual bool IsEntity
        {
            get { return false; }
        }

        public virtual Transform ParentTransform
        {
            get { return transform.parent; }
        }

        public virtual Vector3 LocalPosition
        {
            get { return transform.localPosition; }
            set { transform.localPosition = value; }
        }

        public virtual Vector3 Position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public virtual Vector3 CenterPosition
        {
            get { return Position; }
            set { Position = value; }
        }

        public virtual float LocalRotationY
        {
            get { return LocalRotation.eulerAngles.y; }
            // Writing replaces the whole local rotation, dropping any X or Z tilt and keeping only
            // the yaw.
            set { LocalRotation = Quaternion.Euler(0f, value, 0f); }
        }

        public virtual Quaternion LocalRotation
        {
            get { return transform.localRotation; }
            set { transform.localRotation = value; }
        }

        public virtual float RotationY
        {
            get { return Rotation.eulerAngles.y; }
            // As with LocalRotationY, setting this leaves only a yaw in world space.
            set { Rotation = Quaternion.Euler(0f, value, 0f); }
        }

        public virtual Quaternion Rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public virtual Vector3 ForwardDirection
        {
            get { return transform.forward; }
            set { transform.rotation = Quaternion.LookRotation(value); }
        }

        public virtual Vector3 LocalForwardDirection
        {
            // The object's forward axis in parent space, not world space.
            get { return transform.localRotation * Vector3.forward; }
            set { transform.localRotation = Quaternion.LookRotation(value); }
        }

        public virtual Vector3 RightDirection
        {
            get { return transform.right; }
        }

        public virtual Vector3 UpDirection
        {
            get { return transform.up; }
        }
        #endregion


        #region Unity Event

        public virtual void Awake() { }

        public virtual void OnEnable()
        {
        }

        public virtual void OnDisable()
        {
            // Only registrations tagged Disable are removed here; those tagged Destroy stay until
            // OnDestroy.
            UnregisterAutoEvents(eEntityEventAutoRemove.Disable);
        }

        public virtual void OnDestroy()
        {
            // it can be called a few times.
            if (_destroyed)
                return;


            // Runs only Destroy-tagged removals. Unity calls OnDisable before OnDestroy on an
            // enabled object, so Disable-tagged ones are normally gone already.
            UnregisterAutoEvents(eEntityEventAutoRemove.Destroy);
            // With the list dropped, any later UnregisterAutoEvents call finds nothing to remove.
            _autoRemoveEventNames = null;
            _destroyed = true;
        }

        #endregion


        #region Public functions
        public virtual void Destroy()
        {
            // Unity carries out the destruction at the end of the frame, and OnDisable and
            // OnDestroy then run the auto-unregistering.
            UnityObject.Destroy(gameObject);
        }

        /// <summary>
        /// Arrival test on the X-Z plane only; height is ignored. It reports arrival when the
        /// current point is within checkDist of the destination, or when the planned next point
        /// lies past it.
        /// </summary>
        public static bool IsArriveDestinationXZ(Vector3 cur_pos, Vector3 dest_pos, Vector3 nextPos, float checkDist = 0.1f)
        {
            Vector2 vec = new Vector2(dest_pos.x, dest_pos.z) - new Vector2(cur_pos.x, cur_pos.z);
            if (vec.magnitude < checkDist)
            {
                return true;
            }

            Vector2 destDirection = new Vector2(dest_pos.x, dest_pos.z) - new Vector2(nextPos.x, nextPos.z);
            // vec points from current to destination and destDirection from the next point to
            // destination, so an angle over 90 degrees means the step overshoots. Example: current
            // (0,0), destination (1,0), next (1.5,0) gives destDirection (-0.5,0), angle 180, so
            // true.
            if (Vector2.Angle(vec, destDirection) > 90f)
                return true;

            return false;
        }

        /// <summary>
        /// Same test as IsArriveDestinationXZ but in full 3D, so a height gap alone can keep it
        /// from reporting arrival.
        /// </summary>
        public static bool IsArriveDestination(Vector3 cur_pos, Vector3 dest_pos, Vector3 nextPos, float checkDist = 0.1f)
        {
            // distance - Ccheck destination
            Vector3 vec = dest_pos - cur_pos;
            if (vec.magnitude < checkDist)
            {
                return true;
            }

            Vector3 destDirection = (dest_pos - nextPos);
            if (Vector3.Angle(vec, destDirection) > 90f)
                return true;

            return false;
        }

        // return true if arrives
        public virtual bool MoveTowardsXZ(Vector3 target, float movement, bool lookAt = false, float checkDist = 0.1f)
        {
            // current direction to destination
            Vector3 vecDest = target - LocalPosition;
            // Flattening before normalizing keeps the step length horizontal; nextPos keeps the
            // current height.
            vecDest.y = 0f;
            vecDest.Normalize();

            // next position after moving
            Vector3 nextPos = (LocalPosition + vecDest * movement);

            // check destination - but it can be missed the destination.
            if (IsArriveDestinationXZ(LocalPosition, target, nextPos, checkDist))
            {
                // Snapping copies the target's full position, including its Y, even though the
                // test ignored height.
                LocalPosition = target;
                return true;
            }

            if (lookAt)
            {
                // Skipped on the arrival frame. When the target sits straight above or below,
                // vecDest normalizes to zero, but the distance test has already returned true.
                LocalRotation = Quaternion.LookRotation(vecDest);
            }

            // move
            LocalPosition = (nextPos);

            return false;
        }

        // return true if arrives
        public virtual bool MoveTowards(Vector3 target, float movement, bool lookAt = false, float checkDist = 0.1f)
        {

            // current direction to destination
            Vector3 vecDest = target - LocalPosition;
            // target is compared with LocalPosition, so it must be given in the parent's space. If
            // target equals the current position the direction becomes zero, and with the default
            // checkDist the distance test returns true before it is used.
            vecDest.Normalize();

            // next position after moving
            Vector3 nextPos = (LocalPosition + vecDest * movement);

            // check destination - but it can be missed the destination.
            if (IsArriveDestination(LocalPosition, target, nextPos, checkDist))
            {
                LocalPosition = target;
                return true;
            }

            if (lookAt)
            {
                LocalRotation = Quaternion.LookRotation(vecDest);
            }

            // move
            LocalPosition = (nextPos);


            return false;
        }

        public void RotateTowards(Vector3 target, float t)
        {
            var towards = target - Position;
            towards.y = 0;
            // Below 0.1 horizontal units the look direction is too short to use, so the rotation
            // is left as is.
            if (towards.magnitude < 0.1)
                return;

            // t is the Slerp fraction per call and is not scaled by frame time. At 0.5 each call
            // halves the remaining angle, and at 1 it snaps.
            Rotation = Quaternion.Slerp(Rotation, Quaternion.LookRotation(towards), t);
        }


        public void LookAt(JObject target, bool interpolate = false, float rotationSpeed = 1f)
        {
            var dir = (target.Position - Position).normalized;
            // normalized yields a zero vector when the two positions coincide, so this only
            // returns in that case.
            if (dir.magnitude <= 0.1f)
                return;

            Quaternion targetRotation = Quaternion.identity;
            // Interpolating moves the forward vector a fraction Time.deltaTime * rotationSpeed of
            // the way toward dir per call. At rotationSpeed 1 and 60 frames per second that is
            // about one sixtieth per frame; a fraction of 1 or more reaches dir at once.
            if (interpolate) // just change rotation
                targetRotation = Quaternion.LookRotation(Vector3.Slerp(transform.forward, dir, Time.deltaTime * rotationSpeed));
            else
                targetRotation = Quaternion.LookRotation(dir);

            Rotation = targetRotation;
        }

        /// <summary>
        /// Same steps as the JObject overload, aimed at a world position instead.
        /// </summary>
        public void LookAt(Vector3 pos, bool interpolate = false, float rotationSpeed = 1f)
        {
            var dir = (pos - Position).normalized;
            if (dir.magnitude <= 0.1f)
                return;

            Quaternion targetRotation = Quaternion.identity;
            if (interpolate) // just change rotation
                targetRotation = Quaternion.LookRotation(Vector3.Slerp(transform.forward, dir, Time.deltaTime * rotationSpeed));
            else
                targetRotation = Quaternion.LookRotation(dir);

            Rotation = targetRotation;
        }

        public void LookRotation(Quaternion rotation, bool interpolate = false)
        {
            Rotation = rotation;
        }

        public virtual void SetParent(Transform parent)
        {
            // Assigning transform.parent keeps the world position, rotation and scale and
            // recomputes the local values.
            transform.parent = parent;
        }

        public virtual void SetParent(MonoBehaviour parent)
        {
            transform.parent = parent.transform;
        }

        public virtual void SetParent(GameObject go)
        {
            transform.parent = go.transform;
        }

        public virtual void ResetTransform(bool scale = true)
        {
            JUtil.ResetTransform(transform, scale);
        }

        /// <summary>
        /// Gets angle between world direction and JObject
        /// </summary>
        /// <param name="worldDirection"></param>
        public float GetAngleFromForward(Vector3 worldDirection)
        {
            // world direction to local
            var localDir = transform.InverseTransformDirection(worldDirection);

            // angle between two vector on x-z, from [-180, 180]
            return Mathf.Atan2(localDir.x, localDir.z) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Invokes the method using reflection.
        /// </summary>
        /// <param name="methodName">Method name.</param>
        /// <param name="argus">Arguments.</param>
        public object InvokeMethod(string methodName, params object[] argus)
        {
            return JReflection.InvokeMethod(this, methodName, argus);
        }

        /// <summary>
        /// Finds the method.
        /// </summary>
        /// <returns>The method.</returns>
        /// <param name="methodName">Method name.</param>
        public MethodInfo FindMethod(string methodName)
        {
            return JReflection.FindMethod(GetType(), methodName);
        }

        /// <summary>
        /// Determines whether this instance has method with the specified methodName.
        /// </summary>
        /// <returns><c>true</c> if this instance has method the specified methodName; otherwise, <c>false</c>.</returns>
        /// <param name="methodName">Method name.</param>
        public bool HasMethod(string methodName)
        {
            return JReflection.HasMethod(GetType(), methodName);
        }

        /// <summary>
        /// Invoke from entity remote
        /// </summary>
        /// <returns>Return value.</returns>
        /// <param name="component_guid">Component GUID.</param>
        /// <param name="methodName">Method name.</param>
        /// <param name="argus">Arguments.</param>
        public virtual object InvokeMethod(long component_guid, string methodName, params object[] argus)
        {
            // component_guid is unused at this level; the call goes by name to this object.
            return InvokeMethod(methodName, argus);
        }

        /// <summary>
        /// Delay run the specified delay and callback.
        /// </summary>
        /// <param name="delay">Delay.</param>
        /// <param name="callback">Callback.</param>
        public void DelayRun(float delay, Action callback)
        {
            // The coroutine runs on this component, so deactivating or destroying its GameObject
            // before the delay ends means callback never runs.
            StartCoroutine(coroutine_delay(delay, callback));
        }
        IEnumerator coroutine_delay(float delay, Action callback)
        {
            yield return new WaitForSeconds(delay);
            // WaitForSeconds counts scaled time, so a Time.timeScale of 0 holds the callback back.
            callback();
        }

        /// <summary>
        /// Registers the event.
        /// </summary>
        /// <returns>The event.</returns>
        /// <param name="eventName">Event name.</param>
        /// <param name="handler">Handler.</param>
        /// <param name="autoRemove">If object is disabled or destroyed, it is removed automatically from event handler</param>
        public void RegisterEntityEvent(string eventName, Delegate handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            // Never skips the record and leaves removal to the caller. Any other trigger is stored
            // with scope false, meaning this GameObject.
            if (autoRemove != eEntityEventAutoRemove.Never)
            {
                if (_autoRemoveEventNames == null)
                    _autoRemoveEventNames = new List<(bool, eEntityEventAutoRemove, string)>();
                _autoRemoveEventNames.Add((false, autoRemove, eventName));
            }

            // Registered against this GameObject; the later removal passes the same GameObject and
            // name.
            JEventHandler.RegisterEvent(gameObject, eventName, handler);
        }

        /// <summary>
        /// Registers the event.
        /// Global event
        /// </summary>
        /// <param name="eventName">Event name.</param>
        /// <param name="handler">Handler.</param>
        /// <param name="autoRemove">If object is disabled or destroyed, it is removed automatically from event handler</param>
        public void RegisterGlobalEvent(string eventName, Delegate handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            if (autoRemove != eEntityEventAutoRemove.Never)
            {
                if (_autoRemoveEventNames == null)
                    _autoRemoveEventNames = new List<(bool, eEntityEventAutoRemove, string)>();
                // true marks global scope, so the later removal goes through the name-only
                // UnregisterEvent.
                _autoRemoveEventNames.Add((true, autoRemove, eventName));
            }

            JEventHandler.RegisterEvent(eventName, handler);
        }

        public void RegisterEntityEvent(string eventName, Action handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            // The typed overloads cast to Delegate and share this path, so the auto-remove record
            // is kept in one place.
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent(string eventName, Action handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T>(string eventName, Action<T> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T>(string eventName, Action<T> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T, U>(string eventName, Action<T, U> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T, U>(string eventName, Action<T, U> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T, U, V>(string eventName, Action<T, U, V> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T, U, V>(string eventName, Action<T, U, V> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T, U, V, W>(string eventName, Action<T, U, V, W> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T, U, V, W>(string eventName, Action<T, U, V, W> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T1, T2, T3, T4, T5>(string eventName, Action<T1, T2, T3, T4, T5> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T1, T2, T3, T4, T5>(string eventName, Action<T1, T2, T3, T4, T5> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterEntityEvent<T1, T2, T3, T4, T5, T6>(string eventName, Action<T1, T2, T3, T4, T5, T6> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterEntityEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void RegisterGlobalEvent<T1, T2, T3, T4, T5, T6>(string eventName, Action<T1, T2, T3, T4, T5, T6> handler, eEntityEventAutoRemove autoRemove = eEntityEventAutoRemove.Disable)
        {
            RegisterGlobalEvent(eventName, (Delegate)handler, autoRemove);
        }

        public void UnregisterAutoEvents(eEntityEventAutoRemove removeEvent)
        {
            if (_autoRemoveEventNames != null)
            {
                // Removal calls pass only scope and name, never the handler. Two entries for the
                // same name and trigger produce two unregister calls.
                _autoRemoveEventNames.ForEach(ev =>
                {
                    // Target auto remove event only,
                    if (ev.Item2 != removeEvent)
                        return;

                    if (ev.Item1)
                    {
                        JEventHandler.UnregisterEvent(ev.Item3);
                    }
                    else
                    {
                        JEventHandler.UnregisterEvent(gameObject, ev.Item3);
                    }
                });

                // Matching entries are dropped after the ForEach, since removing inside it would
                // change the list while it is iterated. Once removed, a re-enabled object must
                // register again to be covered.
                _autoRemoveEventNames.RemoveAll(ev => ev.Item2 == removeEvent);
            }
        }
        #endregion



    }
}
