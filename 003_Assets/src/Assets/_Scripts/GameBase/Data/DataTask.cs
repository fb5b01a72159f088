/*
 * Parses task rows into TaskData records, links them into chains and answers per-task queries for
 * targets, target counts, awards and the next task. InitTaskInfo fills taskDataList and then calls
 * InitTaskLists, which walks nextTaskID links from every task flagged as a chain head.
 * InitTaskTable separately fills targetCountList and awardList, which task records reference by
 * index through targetCountID and awardID. Award strings carry a count plus an optional * or C
 * mark that decides the award type.
 */
using System;
using System.Collections.Generic;

namespace Assets._Scripts.GameBase.Data
{
    /// <summary>
    /// 任务数据类
    /// </summary>
    public class DataTask
    {
        /// <summary>
        /// 二维数组的任务组
        /// </summary>
        public List<List<int>> taskLists = new List<List<int>>();
        /// <summary>
        /// 一组任务
        /// </summary>
        public List<TaskData> taskDataList = new List<TaskData>();
        /// <summary>
        /// 每个任务的数值
        /// </summary>
        public List<int> targetCountList = new List<int>();
        /// <summary>
        /// 奖励程度
        /// </summary>
        public List<string> awardList = new List<string>();
        /// <summary>
        /// 目标ID对应完成任务次数
        /// </summary>
        public List<TargetToCount> targetCountRecord = new List<TargetToCount>();
        public class TaskData
        {
            /// <summary>
            /// 任务ID
            /// </summary>
            public int taskID;
            /// <summary>
            /// //目标ID 列与TargetType使用
            /// </summary>
            public int targetID;
            /// <summary>
            /// 目标计数ID 对应数值
            /// </summary>
            public int targetCountID;
            /// <summary>
            /// 奖励ID
            /// </summary>
            public int awardID;
            /// <summary>
            /// 是否是同类任务的第一个，当玩家领取任务时执行
            /// </summary>
            public int isHeadOfTaskList;
            /// <summary>
            /// 下一个任务，当玩家点开时执行
            /// </summary>
            public int nextTaskID;
        }

        public class TargetToCount
        {
            public int targetID;
            public int targetCount;
        }

        /// <summary>
        /// 初始化玩家任务数据
        /// </summary>
        /// <param name="taskSetting">XML文件数据</param>
        public void InitTaskInfo(List<DataModel> taskSetting)
        {
            for (int i = 0; i < taskSetting.Count; i++)
            {
                TaskData data = new TaskData();
                data.taskID = int.Parse(taskSetting[i].datas[0]);
                // Column 1 packs five comma-separated integers in the order target ID, target
                // count index, award index, head flag, next task ID.
                string[] taskOption =(taskSetting[i].datas[1]).Split(',');
                data.targetID = int.Parse(taskOption[0]);
                data.targetCountID = int.Parse(taskOption[1]);
                data.awardID = int.Parse(taskOption[2]);
                data.isHeadOfTaskList = int.Parse(taskOption[3]);
                data.nextTaskID = int.Parse(taskOption[4]);
                taskDataList.Add(data);
            }
            // Chains are built only after every row is parsed, because a nextTaskID can point to a
            // task that appears later in the table.
            InitTaskLists(taskDataList);
        }

        public void InitTaskTable(List<DataModel> table)
        {
            for (int i = 0; i < table.Count; i++)
            {
                // Only rows with a column 2 add an award, so an award index counts just those rows
                // and can differ from the same row's target count index.
                if (table[i].datas.Length > 2)
                {
                    targetCountList.Add(int.Parse(table[i].datas[1]));
                    awardList.Add(table[i].datas[2]);
                }
                else
                {
                    targetCountList.Add(int.Parse(table[i].datas[1]));
                }
            }
            
        }

        public int GetTargetIDByTaskID(int _taskID)
        {
            for (int i = 0; i < taskDataList.Count; i++)
            {
                if (taskDataList[i].taskID == _taskID)
                {
                    return taskDataList[i].targetID;
                }
            }
            // -1 signals that no task has this ID.
            return -1;
        }

        public int GetTargetCount(int _index)
        {
            int result = 0;
            result = targetCountList[_index];
            return result;
        }

        private int GetTargetCountIDByTaskID(int _taskID)
        {
            // Unlike GetTargetIDByTaskID, this scan does not stop early, so with duplicate task
            // IDs the last match wins.
            int result = -1;
            for (int i = 0; i < taskDataList.Count; i++)
            {
                if (_taskID == taskDataList[i].taskID)
                {
                    result = taskDataList[i].targetCountID;
                }
            }
            return result;
        }

        public int GetTargetCountByTaskID(int _taskID)
        {
            int result = 0;
            int targetCountID =GetTargetCountIDByTaskID(_taskID);
            // An unknown task falls back to a count of 0 instead of indexing targetCountList with
            // -1.
            if (targetCountID != -1)
            {
                result = GetTargetCount(targetCountID);
            }
            return result;
        }

        public int GetAwardID(int _taskID)
        {
           // FindTaskByID returns null for unknown IDs, so _taskID must exist;
           // GetAwardCountByTaskID and GetNextTaskID share this rule.
           return FindTaskByID(_taskID).awardID;
        }

        private int GetAwardTypeByIndex(int _index)
        {
            string tmpAwardType = awardList[_index];
            // The * mark is tested first, so a string holding both marks is type 1; a string with
            // neither is type 0.
            if (tmpAwardType.Contains("*"))
            {
                return 1;
            }
            else if (tmpAwardType.Contains("C"))
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }

        public int GetAwardTypeByTaskID(int _taskID)
        {
            return GetAwardTypeByIndex(GetAwardID(_taskID));
        }

        public int GetAwardCount(int _index)
        {
            string tmpAwardCount = awardList[_index];
            if (tmpAwardCount.Contains("*"))
            {
                tmpAwardCount = tmpAwardCount.Replace("*", string.Empty);
            }

            if (tmpAwardCount.Contains("C"))
            {
                tmpAwardCount = tmpAwardCount.Replace("C", string.Empty);
            }
            // After both marks are removed the rest must be an integer: "30*" and "C5" give 30 and
            // 5.
            return int.Parse(tmpAwardCount);
        }

        public int GetAwardCountByTaskID(int _taskID)
        {
            int tmpAwardID = FindTaskByID(_taskID).awardID;
            int result = 0;
            result = GetAwardCount(tmpAwardID);
            return result;
        }

        public int GetNextTaskID(int _taskID)
        {
            return FindTaskByID(_taskID).nextTaskID;
        }

        private void InitTaskLists(List<TaskData> dataList)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                // Only tasks flagged 1 start a chain; a linked task starts its own chain only if
                // it carries the flag as well.
                if (dataList[i].isHeadOfTaskList == 1)
                {
                    List<int> tmpTaskList = new List<int>();
                    TaskData tmpData = dataList[i];
                    tmpTaskList.Add(tmpData.taskID);
                    // A nextTaskID of 0 ends the chain; any other value must name a loaded task,
                    // and the links must not loop back, or this walk never ends.
                    while (tmpData.nextTaskID != 0)
                    {
                        tmpData = FindTaskByID(tmpData.nextTaskID);
                        tmpTaskList.Add(tmpData.taskID);
                    }
                    taskLists.Add(tmpTaskList);
                }
            }
        }

        private TaskData FindTaskByID(int _taskID)
        {
            for (int i = 0; i < taskDataList.Count; i++)
            {
                TaskData tmpData = taskDataList[i];
                if (tmpData.taskID == _taskID)
                {
                    return tmpData;
                }
            }
            return null;
        }

        public DataModel ParseToDataModel()
        {
            return null;
        }

    }
}
