/*
 * DhoGameSound wraps JSoundManager.Instance calls with fixed clip names, looping background music
 * and passing 1 as the second effect argument except WrongItem at 0.5. DhoGameUtil offers four
 * LookAt overloads that turn a source toward a target, either at once or by a partial slerp of its
 * forward vector. LoadCSVFile reads a text file under the Resources folder into a dictionary keyed
 * by line number.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    public static class DhoGameSound
    {
        public static void PlayBGM_Lobby()
        {
            JSoundManager.Instance.PlayBGM("Lobby", true);
        }

        /// <summary>
        /// The number is padded to two digits: 3 gives "Stage03", 12 gives "Stage12", 123 gives
        /// "Stage123".
        /// </summary>
        public static void PlayBGM_Stage(int stage)
        {
            string soundName = string.Format("Stage{0:00}", stage);
            JSoundManager.Instance.PlayBGM(soundName, true);
        }

        public static void PlayEffect_ButtonClick()
        {
            JSoundManager.Instance.PlayEffectSync("ButtonClick", 1);
        }

        public static void PlayEffect_HintButtonClick()
        {
            JSoundManager.Instance.PlayEffectSync("HintButtonClick", 1);
        }

        public static void PlayEffect_FindItem()
        {
            JSoundManager.Instance.PlayEffectSync("FindItem", 1);
        }

        public static void PlayEffect_WrongItem()
        {
            JSoundManager.Instance.PlayEffectSync("WrongItem", 0.5f);
        }

        public static void PlayEffect_PopupResult()
        {
            JSoundManager.Instance.PlayEffectSync("PopupResult", 1);
        }

        public static void PlayEffect_PopupRetry()
        {
            JSoundManager.Instance.PlayEffectSync("PopupRetry", 1);
        }

        public static void PlayEffect_PopupDesc()
        {
            JSoundManager.Instance.PlayEffectSync("PopupDesc", 1);
        }

        public static void PlayEffect_PopupInGameTopUIButton()
        {
            JSoundManager.Instance.PlayEffectSync("PopupInGameTopUIButton", 1);
        }
    }

    public static class DhoGameUtil
    {
        #region Look At
        /// <summary>
        /// In this overload ModeTime, not Time.deltaTime, times rotationSpeed is the slerp factor;
        /// with interpolate true and the default ModeTime 0 the factor is 0, so the rotation stays
        /// at the current forward.
        /// </summary>
        public static void LookAt(GameObject srcGo, GameObject dstGo, bool interpolate = false, float rotationSpeed = 1.0f, float ModeTime = 0f)
        {
            var dir = (dstGo.transform.position - srcGo.transform.position).normalized;
            // A normalized direction is either about length 1 or zero when the positions coincide,
            // so this only skips coincident positions, which keeps LookRotation away from a zero
            // vector.
            if (dir.magnitude <= 0.1f)
            {
                return;
            }

            Quaternion targetRotation = Quaternion.identity;
            if (interpolate)
                targetRotation = Quaternion.LookRotation(Vector3.Slerp(srcGo.transform.forward, dir, (ModeTime * rotationSpeed)));
            else
                targetRotation = Quaternion.LookRotation(dir);

            srcGo.transform.rotation = targetRotation;
        }

        public static void LookAt(GameObject srcGo, Vector3 dst, bool interpolate = false, float rotationSpeed = 1.0f)
        {
            var dir = (dst - srcGo.transform.position).normalized;
            if (dir.magnitude <= 0.1f)
            {
                return;
            }

            Quaternion targetRotation = Quaternion.identity;
            // Vector3.Slerp clamps its factor to 0..1; at deltaTime 0.016 and speed 5 the factor
            // is 0.08, so calling this every frame eases toward the target by 8% of the remaining
            // angle each time.
            if (interpolate)
                targetRotation = Quaternion.LookRotation(Vector3.Slerp(srcGo.transform.forward, dir, (Time.deltaTime * rotationSpeed)));
            else
                targetRotation = Quaternion.LookRotation(dir);

            srcGo.transform.rotation = targetRotation;
        }

        public static void LookAt(Transform srcTr, Transform dstTr, bool interpolate = false, float rotationSpeed = 1.0f)
        {
            var dir = (dstTr.position - srcTr.position).normalized;
            if (dir.magnitude <= 0.1f)
            {
                return;
            }

            Quaternion targetRotation = Quaternion.identity;
            if (interpolate)
                targetRotation = Quaternion.LookRotation(Vector3.Slerp(srcTr.forward, dir, (Time.deltaTime * rotationSpeed)));
            else
                targetRotation = Quaternion.LookRotation(dir);

            srcTr.rotation = targetRotation;
        }

        public static void LookAt(Transform srcTr, Vector3 dst, bool interpolate = false, float rotationSpeed = 1.0f)
        {
            var dir = (dst - srcTr.position).normalized;
            if (dir.magnitude <= 0.1f)
            {
                return;
            }

            Quaternion targetRotation = Quaternion.identity;
            if (interpolate)
                targetRotation = Quaternion.LookRotation(Vector3.Slerp(srcTr.forward, dir, (Time.deltaTime * rotationSpeed)));
            else
                targetRotation = Quaternion.LookRotation(dir);

            srcTr.rotation = targetRotation;
        }

        #endregion

        public static Dictionary<int, string> LoadCSVFile(string filePath)
        {
            // filePath is relative to the Resources folder and needs its extension; StreamReader
            // throws if the file is missing.
            using (StreamReader sr = new StreamReader(Application.dataPath + "/Resources/" + filePath, Encoding.Default))
            {
                Dictionary<int, string> dt = new Dictionary<int, string>();
                int index = 0;
                while (sr.EndOfStream == false)
                {
                    // Keys run 0..n-1 in file order and each value is a whole unsplit line; an
                    // empty file gives an empty dictionary.
                    dt[index++] = sr.ReadLine();
                }
                return dt;
            }
        }
    }

}
