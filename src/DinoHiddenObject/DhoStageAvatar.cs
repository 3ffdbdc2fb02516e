/*
 * Stage object subclass with an empty serializable settings class and empty, overridable Awake and
 * OnEnable methods.
 */
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
	public class DhoStageAvatar : DhoStageObject
	{
        [System.Serializable]
        public class NSetting
        {

        }

        public NSetting Setting;

        public virtual void Awake()
        {

        }

        public virtual void OnEnable()
        {
            
        }

    }
}
