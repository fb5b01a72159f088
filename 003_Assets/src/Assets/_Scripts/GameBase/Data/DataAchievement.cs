/*
 * Reads the achievement table into AchievementInfo records and answers lookups on them.
 * InitAchievementInfo appends one record per row without clearing the list, so a second call adds
 * every row again. The ID lists come back in table order. The per-ID getters each do a linear
 * search through GetAchievementByID and read one field of the record it finds.
 */
using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    /// <summary>
    /// Achievement table: each achievement belongs to one game level and asks for a count of one target.
    /// </summary>
    public class DataAchievement
    {
        public List<AchievementInfo> achievementList = new List<AchievementInfo>();

        public class AchievementInfo
        {
            public int ID;
            public int level;
            public int targetID;
            public int targetCount;
            //0 holy, 1 gem
            public int awardType;
            public int awardCount;
        }

        /// <summary>
        /// Columns: ID, level, target ID, target count, award type, award count.
        /// </summary>
        public void InitAchievementInfo(List<DataModel> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                AchievementInfo info = new AchievementInfo();
                // int.Parse throws on a cell that is not a number, and a row with fewer than six
                // cells throws on indexing. Either one ends the load partway, with the earlier
                // rows already in the list.
                info.ID = int.Parse(data[i].datas[0]);
                info.level = int.Parse(data[i].datas[1]);
                info.targetID = int.Parse(data[i].datas[2]);
                info.targetCount = int.Parse(data[i].datas[3]);
                info.awardType = int.Parse(data[i].datas[4]);
                info.awardCount = int.Parse(data[i].datas[5]);
                achievementList.Add(info);
            }
        }

        public List<int> GetAchievementIDList()
        {
            List<int> idList = new List<int>();
            for (int i = 0; i < achievementList.Count; i++)
            {
                idList.Add(achievementList[i].ID);
            }
            return idList;
        }

        /// <summary>
        /// A level with no achievements gives an empty list, not null.
        /// </summary>
        public List<int> GetLevelAchievementIDList(int _level)
        {
            List<int> idList = new List<int>();
            for (int i = 0; i < achievementList.Count; i++)
            {
                if (achievementList[i].level == _level)
                {
                    idList.Add(achievementList[i].ID);
                }
            }
            return idList;
        }

        public int GetAwardTypeByAchievementID(int _achievementID)
        {
            return GetAchievementByID(_achievementID).awardType;
        }

        public int GetAwardCount(int _achievementID)
        {
            return GetAchievementByID(_achievementID).awardCount;
        }

        public int GetTargetID(int _achievementID)
        {
            return GetAchievementByID(_achievementID).targetID;
        }

        public int GetTargetCount(int _achievementID)
        {
            return GetAchievementByID(_achievementID).targetCount;
        }

        /// <summary>
        /// Returns null for an unknown ID, so the getters above need an ID from the table.
        /// </summary>
        private AchievementInfo GetAchievementByID(int _achievementID)
        {
            for (int i = 0; i < achievementList.Count; i++)
            {
                // The first match wins, so if an ID appears twice in the table, the later row is
                // never reached by these getters.
                if (achievementList[i].ID == _achievementID)
                {
                    return achievementList[i];
                }
            }
            return null;
        }
    }
}
