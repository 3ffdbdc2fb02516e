/*
 * Empty MonoBehaviour with virtual Awake, OnEnable and Start hooks and an empty settings class.
 * Its static Instance is typed DhoStageGameLevel, and nothing in this class assigns it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.DinoHiddenObject
{
    public class DhoWindow_InventoryScroll : MonoBehaviour
    {
        public static DhoStageGameLevel Instance;
        [Serializable]
        public class NSetting
        {
        }

        public NSetting Setting = new NSetting();

        public virtual void Awake()
        {
        }

        public virtual void OnEnable()
        {
        }

        public virtual void Start()
        {
            
        }
    }
}
