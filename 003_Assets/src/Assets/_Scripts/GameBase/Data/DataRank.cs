/*
 * Holds a ranking table loaded from rows and builds a leaderboard that mixes ten recorded entries
 * with the current player. RankData orders the highest score first, and GetUserList relies on that
 * order when it calls Sort.
 */
using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    /// <summary>
    /// 排行排序类
    /// </summary>
    public class RankData:IComparable
    {
        /// <summary>
        /// 排行ID
        /// </summary>
        public int ID;
        /// <summary>
        /// 名字
        /// </summary>
        public string name;
        /// <summary>
        /// 分数
        /// </summary>
        public int score;

        /// <summary>
        /// 排序比较
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Higher scores compare as smaller so that List.Sort puts them first; obj must be a
            // RankData.
            RankData other = obj as RankData;
            if (this.score > other.score)
            {
                return -1;
            }
            else if (this.score == other.score)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
    /// <summary>
    /// 排行榜配置文件
    /// </summary>
    public class DataRank
    {
        /// <summary>
        /// 排行集体
        /// </summary>
        public List<RankData> rankList = new List<RankData>() ;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rankSetting"></param>
        public void InitRankInfo(List<DataModel> rankSetting)
        {
            rankList.Clear();
            for (int i = 0; i < rankSetting.Count; i++)
            {

                RankData rankData = new RankData();
                // ID is the row position, so rankList[ID] finds this entry again in GetUserList.
                rankData.ID = i;
                rankData.name = rankSetting[i].datas[0].ToString();
                rankData.score = int.Parse(rankSetting[i].datas[1]);
                rankList.Add(rankData);
            }
        }

        /// <summary>
        /// 获取实际排名
        /// </summary>
        /// <returns></returns>
        public List<RankData> GetUserList()
        {
            List<RankData> result = new List<RankData>();
            int[] randomIDList = MarsSingelton<DataManager>.Instance.GetRankIDListFromRecord();
            for (int i = 0; i < 10; i++)
            {
                // Each recorded ID is used as an index into rankList, so the record must supply at
                // least ten IDs, each below rankList.Count.
                int randomID = randomIDList[i];
                RankData tmpdata = new RankData();
                tmpdata.ID = randomID;
                tmpdata.name = rankList[randomID].name;
                tmpdata.score = rankList[randomID].score;
                result.Add(tmpdata);
            }
            RankData data = new RankData();
            // ID 101 marks the player's own entry among the copied table entries.
            data.ID = 101;
            data.name = GameManager.Instance.globalData.CurID;
            data.score = DataManager.Instance.BestRankScore;
            result.Add(data);
            // List.Sort is not stable, so entries with equal scores, the player included, may come
            // out in any order among themselves; the result has eleven entries.
            result.Sort();
            return result;
        }
        
    }
}
