/*
 * Builds HeadInfo records from head table rows and looks them up by headID for price, bonus-point
 * and rarity queries. InitHeadInfo appends one record per row through InitHead, and every ID-based
 * getter goes through the linear search in GetHeadFormID.
 */
using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    public class DataHead
    {
        public class HeadInfo
        {
            public int headID;
            public int addPoint;
            public int holyCost;
            public int gemCost;
            public int rarity;
        }

        public List<HeadInfo> headInfos = new List<HeadInfo>();

        public void InitHeadInfo(List<DataModel> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                headInfos.Add(InitHead(data[i]));
            }
        }

        private HeadInfo InitHead(DataModel data)
        {
            HeadInfo info = new HeadInfo();
            info.headID = int.Parse(data.datas[0]);
            // Column 1 holds the holy and gem prices as holy+gem, so it must contain a '+' with
            // integers on both sides.
            string[] head = data.datas[1].Split('+');
            info.holyCost = int.Parse(head[0]);
            info.gemCost = int.Parse(head[1]);
            info.addPoint = int.Parse(data.datas[2]);
            info.rarity = int.Parse(data.datas[3]);
            return info;
        }

        /// <summary>
        /// Returns the first record with a matching headID, or null when none matches.
        /// </summary>
        private HeadInfo GetHeadFormID(int _ID)
        {
            for (int i = 0; i < headInfos.Count; i++)
            {
                if (headInfos[i].headID.Equals(_ID))
                {
                    return headInfos[i];
                }
            }
            return null;
        }
        /// <summary>
        /// 获取头套价格 圣水
        /// </summary>
        /// <param name="_ID"></param>
        /// <returns></returns>
        public int GetHeadHolyCost(int _ID)
        {
            int cost = 0;
            // The lookup result is used directly, so _ID must be a loaded headID; the same holds
            // for GetHeadGemCost, GetAddPoint and GetHeadRarity.
            cost = GetHeadFormID(_ID).holyCost;
            return cost;
        }
        /// <summary>
        /// 获取头套价格 宝石
        /// </summary>
        /// <param name="_ID"></param>
        /// <returns></returns>
        public int GetHeadGemCost(int _ID)
        {
            int cost = 0;
            cost = GetHeadFormID(_ID).gemCost;
            return cost;
        }
        /// <summary>
        /// 获取头套加分
        /// </summary>
        /// <param name="_ID"></param>
        /// <returns></returns>
        public int GetAddPoint(int _ID)
        {
            int addPoint = 0;
            addPoint = GetHeadFormID(_ID).addPoint;
            return addPoint;
        }
        /// <summary>
        /// 获取头套稀有度
        /// </summary>
        /// <param name="_ID"></param>
        /// <returns></returns>
        public int GetHeadRarity(int _ID)
        {
            int rarity = 0;
            rarity = GetHeadFormID(_ID).rarity;
            return rarity;
        }
        /// <summary>
        /// 获取头套数量
        /// </summary>
        /// <returns></returns>
        public int GetHeadCount()
        {
            int result = 0;
            // InitHeadInfo appends without clearing, so this equals the rows loaded across all
            // calls to it.
            result =  headInfos.Count;
            return result;
        }
    }
}
