using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    /// <summary>
    /// State (ACHIEVEMENT_STATE) of each achievement of a save slot; record rows are "ID, state".
    /// </summary>
    public class DataAchievementState
    {
        public Dictionary<int, int> stateList = new Dictionary<int, int>();

        public void InitAchievementStateData(List<DataModel> record)
        {
            for (int i = 0; i < record.Count; i++)
            {
                stateList[int.Parse(record[i].datas[0])] = int.Parse(record[i].datas[1]);
            }
        }

        /// <summary>
        /// A slot with no record starts with every achievement UNCOMPLETE.
        /// </summary>
        public void InitTempAchievementState(List<DataAchievement.AchievementInfo> achievementList)
        {
            for (int i = 0; i < achievementList.Count; i++)
            {
                stateList[achievementList[i].ID] = ACHIEVEMENT_STATE.UNCOMPLETE;
            }
        }

        public List<DataModel> ParseToDataList()
        {
            List<DataModel> dataList = new List<DataModel>();
            foreach (KeyValuePair<int, int> state in stateList)
            {
                DataModel data = new DataModel();
                data.datas = new string[] { state.Key.ToString(), state.Value.ToString() };
                dataList.Add(data);
            }
            return dataList;
        }

        public void SetAchievementState(int _achievementID, int _state)
        {
            stateList[_achievementID] = _state;
        }

        /// <summary>
        /// An ID with no state (0: no achievement for that target) gives -1, which matches no state.
        /// </summary>
        public int GetAchievementState(int _achievementID)
        {
            int state;
            return stateList.TryGetValue(_achievementID, out state) ? state : -1;
        }
    }
}
