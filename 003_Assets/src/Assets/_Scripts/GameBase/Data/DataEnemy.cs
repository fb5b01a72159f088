/*
 * Loads enemy rows from parsed table data into EnemyInfo records and answers per-enemy queries by
 * ID. InitEnemyInfo must run first: it reads the table-wide challenge cap from the first row and
 * fills enemyInfoList. GetEnemyHealth and GetEnemyHolyCount both find their record through
 * GetEnemyByID. Health grows linearly with the fight count up to that cap, plus a random bonus
 * drawn again on every call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets._Scripts.GameBase.Data
{
    /// <summary>
    /// 敌怪数据获取类
    /// </summary>
    public class DataEnemy
    {
        /// <summary>
        /// 最大挑战次数计算
        /// </summary>
        public int enemyMaxTime;

        /// <summary>
        /// 怪物信息集合
        /// </summary>
        public List<EnemyInfo> enemyInfoList = new List<EnemyInfo>();
        /// <summary>
        /// 怪物信息类
        /// </summary>
        public class EnemyInfo
        {
            public int ID;
            public int oriHealth;
            public int addHealth;
            public int randomAddHealth;
            public int holyCount;

            public EnemyInfo()
            {
                ID = 0;
                oriHealth = 0;
                addHealth = 0;
                randomAddHealth = 0;
                holyCount = 0;
            }

            public void Init(DataModel data)
            {
                // Column 4 is skipped here because InitEnemyInfo reads it once as the table-wide
                // cap; columns 0–3 and 5 must hold integers or int.Parse throws FormatException.
                ID = int.Parse(data.datas[0]);
                oriHealth = int.Parse(data.datas[1]);
                addHealth = int.Parse(data.datas[2]);
                randomAddHealth = int.Parse(data.datas[3]);
                holyCount = int.Parse(data.datas[5]);
            }
        }
        /// <summary>
        /// 初始化怪物数据
        /// </summary>
        /// <param name="data"></param>
        public void InitEnemyInfo(List<DataModel> data)
        {
            // The cap comes only from the first row, so data must contain at least one row; column
            // 4 of later rows is ignored.
            enemyMaxTime = int.Parse(data[0].datas[4]);
            for (int i = 0; i < data.Count; i++)
            {
                EnemyInfo enemyInfo = new EnemyInfo();
                enemyInfo.Init(data[i]);
                enemyInfoList.Add(enemyInfo);
            }
            
        }
        /// <summary>
        /// 计算怪物血量 ID识别 fightCount挑战次数
        /// </summary>
        /// <param name="_enemyID"></param>
        /// <param name="fightCount"></param>
        /// <returns></returns>
        public int GetEnemyHealth(int _enemyID, int fightCount)
        {
            EnemyInfo enemyInfo = GetEnemyByID(_enemyID);
            if (enemyInfo == null)
            {
                return 0;
            }
            int health = 0;
            // Clamp fightCount to enemyMaxTime - 1 so health stops growing at the cap. Example:
            // oriHealth 100, addHealth 20, enemyMaxTime 5 and fightCount 7 clamp to 4, giving 100
            // + 20 * 4 = 180 before the random bonus.
            if (fightCount >= enemyMaxTime)
            {
                fightCount = enemyMaxTime - 1;
            }
            health = enemyInfo.oriHealth + enemyInfo.addHealth * fightCount;
            // Unity's integer Random.Range excludes its upper bound, so the bonus runs from 0 to
            // randomAddHealth - 1.
            health += UnityEngine.Random.Range(0, enemyInfo.randomAddHealth);
            return health;
        }
        /// <summary>
        /// 获取怪物价值
        /// </summary>
        /// <param name="_enemyID"></param>
        /// <returns></returns>
        public int GetEnemyHolyCount(int _enemyID)
        {
            EnemyInfo enemyInfo = GetEnemyByID(_enemyID);
            if (enemyInfo == null)
            {
                return 0;
            }
            int holyCount = 0;
            holyCount = enemyInfo.holyCount;
            return holyCount;
        }
        /// <summary>
        /// 根据ID拿到怪 如果没有返回空
        /// </summary>
        /// <param name="_enemyID"></param>
        /// <returns></returns>
        public EnemyInfo GetEnemyByID(int _enemyID)
        {   
            // Linear scan in list order; with duplicate IDs the first match wins.
            for (int i = 0; i < enemyInfoList.Count; i++)
            {
                if (enemyInfoList[i].ID == _enemyID)
                {
                    return enemyInfoList[i];
                }
            }
            return null;
        }
    }
}
