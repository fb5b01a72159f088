/*
 * Reads the boss table into BossInfo records in row order, so a boss index is simply a row
 * position. A boss's health grows by a fixed step for each fight, while its holy and gem awards
 * stay the same from fight to fight.
 */
using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    /// <summary>
    /// Boss table: one row a boss, read by boss index (row position).
    /// </summary>
    public class DataBoss
    {
        public List<BossInfo> bossInfoList = new List<BossInfo>();

        public class BossInfo
        {
            public int oriHealth;
            public int addHealth;
            public int holyCount;
            public int gemCount;
        }

        /// <summary>
        /// Columns: health, health added per fight, holy award, gem award.
        /// </summary>
        public void InitBossInfo(List<DataModel> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                BossInfo info = new BossInfo();
                info.oriHealth = int.Parse(data[i].datas[0]);
                info.addHealth = int.Parse(data[i].datas[1]);
                info.holyCount = int.Parse(data[i].datas[2]);
                info.gemCount = int.Parse(data[i].datas[3]);
                bossInfoList.Add(info);
            }
        }

        public int GetBossHealth(int bossIndex, int fightCount)
        {
            // For example, oriHealth 1000, addHealth 200 and fightCount 3 give 1000 + 200 * 3 =
            // 1600. A fightCount of 0 gives the base health.
            return bossInfoList[bossIndex].oriHealth + bossInfoList[bossIndex].addHealth * fightCount;
        }

        public int GetBossHolyCount(int bossIndex)
        {
            // An index outside the table throws ArgumentOutOfRangeException here and in the other
            // getters.
            return bossInfoList[bossIndex].holyCount;
        }

        public int GetBossGemCount(int bossIndex)
        {
            return bossInfoList[bossIndex].gemCount;
        }
    }
}
