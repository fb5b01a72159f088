/*
 * Parses fight-level rows into LevelInfo records and picks a weighted random enemy for a level.
 * InitFightLevelInfo sums each row's weights into allWeight, and GetOneEnemyID draws against that
 * total, pairing the weight at position i with enemyIDs[i].
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets._Scripts.GameBase.Data
{
    public class DataFightLevel
    {
        public List<LevelInfo> levelInfoList = new List<LevelInfo>();

        public class LevelInfo
        {
            public int levelIndex;

            public int[] enemyIDs ;
            public int[] bossIDs;
            public int[] weights;
            public int allWeight;

        }

        public void InitFightLevelInfo(List<DataModel> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                LevelInfo info = new LevelInfo();
                info.levelIndex = int.Parse(data[i].datas[0]);
                string[] split = data[i].datas[1].Split(',');
                info.enemyIDs = new int[split.Length];
                for (int n = 0; n < split.Length;n++ )
                {
                    info.enemyIDs[n] = int.Parse(split[n]);
                }
                // A literal NULL in column 2 means the level has no bosses and leaves bossIDs
                // null; any other text must be comma-separated integers.
                if (data[i].datas[2] == "NULL")
                {
                    info.bossIDs = null;
                }
                else
                {
                    split = data[i].datas[2].Split(',');
                    info.bossIDs = new int[split.Length];
                    for (int n = 0; n < split.Length;n++ )
                    {
                        info.bossIDs[n] = int.Parse(split[n]);
                    }
                }
                split = data[i].datas[3].Split(',');
                info.weights = new int[split.Length];
                info.allWeight = 0;
                for (int n = 0; n < split.Length; n++)
                {
                    info.weights[n] = int.Parse(split[n]);
                    info.allWeight += info.weights[n];
                }
                // The extra 1 lets the draw in GetOneEnemyID, whose upper bound is exclusive,
                // reach the full weight sum.
                info.allWeight ++;
                levelInfoList.Add(info);
            }
        }

        public int GetOneEnemyID(int levelIndex)
        {
            int enemyId = 0;
            // levelIndex here is a list position, not the levelIndex field. Example: weights 3,2
            // give allWeight 6 and a draw of 0–5; draws 0–3 stop at the first entry (running sum
            // 3) and draws 4–5 at the second (running sum 5).
            int random = UnityEngine.Random.Range(0, levelInfoList[levelIndex].allWeight);
            int weightCount = 0;

            for (int i = 0; i < levelInfoList[levelIndex].weights.Length; i++)
            {
                weightCount += levelInfoList[levelIndex].weights[i];
                if (weightCount >= random)
                {
                    enemyId = levelInfoList[levelIndex].enemyIDs[i];
                    break;
                }
            }
            return enemyId;
        }
    }
}
