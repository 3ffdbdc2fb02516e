/*
 * Serializable network data shapes and a static holder of session state: selected stage and level,
 * score, timer, game state, diamonds, user and item list, plus a star rating derived from
 * remaining time.
 */
namespace Zensator.DinoHiddenObject
{
using System;
using System.Collections.Generic;

    [Serializable]
    public class DhoNetData : JNetData
    {
    }

    [Serializable]
    public class DhoNetData_GameState : DhoNetData
    {
    }

    [Serializable]
    public class DhoNetData_User : DhoNetData
    {
        public string UserID;
        public string Password;
    }

    [Serializable]
    public class DhoNetData_Item : DhoNetData
    {
        public string ItemID;
        public eItemType ItemType;
        public int Count;
    }

    public static class DhoNetDataCenter
    {
        public static DhoNetData_GameState NetGameState;
        public static DhoNetData_User NetUser;
        public static List<DhoNetData_Item> NetItems;

        public static int Stage;
        public static int GameLevel;

        public static int Score;
        public static float GameTimer;
        public static eGameState GameState;

        // 다이아
        public static int Diamond;
        public static int Diamond_Red;

        /// <summary>
        /// Stage and GameLevel start at 1, so an untouched session means stage 1, level 1.
        /// </summary>
        static DhoNetDataCenter()
        {
            NetGameState = new DhoNetData_GameState();
            NetUser = new DhoNetData_User();
            NetItems = new List<DhoNetData_Item>();

            Stage = 1;
            GameLevel = 1;
        }

        /// <summary>
        /// Each call appends another test item, so repeated calls leave duplicates in the list.
        /// </summary>
        public static void InitVirtualDatas()
        {
            NetItems.Add(new DhoNetData_Item()
            {
                ItemID = "TestItem01",
                ItemType = eItemType.Item01,
                Count = 1,
            });
        }


        /// <summary>
        /// Resets only Score and GameTimer; stage, level and diamonds keep their values.
        /// </summary>
        public static void InitGameLevel(float gameTime)
        {
            Score = 0;
            GameTimer = gameTime;

        }
        /// <summary>
        /// Counts the thresholds 0, 15 and 30 that remaintime strictly exceeds; the Star &lt; i + 1
        /// test never blocks, since Star is at most i at step i. For example, 0 gives 0, 15 gives
        /// 1, 16 gives 2 and 31 gives 3.
        /// </summary>
        public static int StarCount(int remaintime)
        {
            int MaxStarCount = 3;
            float[] StageTime = new float[MaxStarCount];
            StageTime[0] = 0.0f;
            StageTime[1] = 15.0f;
            StageTime[2] = 30.0f;

            int Star = 0;
            for (int i = 0; i < MaxStarCount; i++)
            {
                if (remaintime > StageTime[i] && Star < i + 1)
                {
                    Star++;
                }
            }

            return Star;
        }
        

    }

}
