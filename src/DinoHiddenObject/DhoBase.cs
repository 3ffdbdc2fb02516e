/*
 * Holds one static, writable FileVersion number, initially 0.1.
 */
namespace Zensator.DinoHiddenObject
{
    using DG.Tweening;
    using UnityEngine;


    public static class DhoBase
    {
        public static float FileVersion = 0.1f;
    }
}
