/*
 * Loads per-level map configuration rows and hands out map ID lists for a level chosen by its
 * position in mapSetDatas. Each row offers several candidate map groups, of which GetMapList picks
 * one at random, plus an end-map list, a weight list and a count read by GetMapTimes. The getters
 * return new lists, so callers can change them without altering the stored data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataMapSet
{
    /// <summary>
    /// 每个关数据
    /// </summary>
    public class MapSetData
    {
        //每一关ID
        public int level;
        //每一关的地图关卡list
        public List<List<int>> mapLists ;
        //随机几次地图关卡
        public int randomTimes;
        //权重
        public int[] weights;
        //每一关最终的地图：List
        public int[] endMapList;
    }
    /// <summary>
    /// 地图每一关的地图数据
    /// </summary>
    public List<MapSetData> mapSetDatas = new List<MapSetData>();
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="data"></param>
    public void InitMapSetInfo(List<DataModel> data)
    {
        for (int i = 0; i < data.Count; i++)
        {
            MapSetData mapSet = new MapSetData();
            mapSet.level = int.Parse(data[i].datas[0]);
            mapSet.mapLists = new List<List<int>>();
            // Column 1 holds comma-separated groups of '+'-separated map IDs: "1+2,3+4+5" becomes
            // [[1,2],[3,4,5]].
            string[] arry =  data[i].datas[1].Split(',');
            for (int j = 0; j < arry.Length; j++)
            {
                List<int> maplist = new List<int>();
                string[] arry1 = arry[j].Split('+');
                for (int k = 0; k < arry1.Length; k++)
                {
                    maplist.Add(int.Parse(arry1[k]));
                }
                mapSet.mapLists.Add(maplist);
            }
            // Column 2 weights, column 3 count and column 4 '+'-separated end map IDs use the same
            // integer parsing, so any non-integer part throws FormatException.
            arry = data[i].datas[2].Split(',');
            mapSet.weights = new int[arry.Length];
            for (int k = 0; k < arry.Length; k++)
            {
                mapSet.weights[k] = int.Parse(arry[k]);
            }
            mapSet.randomTimes = int.Parse(data[i].datas[3]);
            arry = data[i].datas[4].Split('+');
            mapSet.endMapList = new int[arry.Length];
            for (int j = 0; j < arry.Length; j++)
            {
                mapSet.endMapList[j] = int.Parse(arry[j]);
            }
            mapSetDatas.Add(mapSet);
        }
    }

    /// <summary>
    /// 获取关卡set
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public List<int> GetMapList(int _level)
    {
        CDebug.Log.Message("the level is " + _level + "   " + mapSetDatas.Count);
        List<int> mapList = new List<int>();
        // _level is a list index rather than the level column; indexes at or past the end yield
        // null, while negative ones throw.
        if (_level >= mapSetDatas.Count)
        {
            return null;
        }


            int mapCount = 0;
            int randomMap = 0;

            mapCount = mapSetDatas[_level].mapLists.Count;
            // Integer Random.Range excludes its upper bound, so each group has an equal chance,
            // e.g. index 0 or 1 for two groups.
            randomMap = UnityEngine.Random.Range(0, mapCount);

            for (int i = 0; i < mapSetDatas[_level].mapLists[randomMap].Count; i++)
            {
                mapList.Add(mapSetDatas[_level].mapLists[randomMap][i]);
            }
        return mapList;
        
    }
    /// <summary>
    /// 获取地图终点集合
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public List<int> GetEndMapList(int _level)
    {
        if (_level >= mapSetDatas.Count)
        {
            return null;
        }
        List<int> endMapList = new List<int>();
        for (int i = 0; i < mapSetDatas[_level].endMapList.Length; i++)
        {
            endMapList.Add(mapSetDatas[_level].endMapList[i]);
        }
        return endMapList;
    }
    /// <summary>
    /// 获取每一关几个随机地图
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public int GetMapTimes(int _level)
    {
        if (_level >= mapSetDatas.Count)
        {
            // Out-of-range levels report 0 random maps rather than null.
            return 0;
        }
        return mapSetDatas[_level].randomTimes;
    }
    /// <summary>
    /// 获取关卡总数
    /// </summary>
    /// <returns></returns>
    public int GetMapSetCount()
    {
        int count = 0;
        count = mapSetDatas.Count;
        return count;
    }
}
