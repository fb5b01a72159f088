/*
 * Serializable data classes for map content. A layer has a sort order, a speed and named groups,
 * and each group holds indexed prefab items. MLayer and MItem are a flatter form, where a layer
 * holds its items directly.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;


[Serializable]
public class MapItem {
    public string name;
    public int index;
    public UnityEngine.GameObject itemPrefab;
}

[Serializable]
public class MapGroup {
    public string name;
    public int index;
    /// <summary>
    /// Initialized here so a new group starts with an empty list rather than null.
    /// </summary>
    public List<MapItem> items = new List<MapItem>();
}

[Serializable]
public class MapLayer {
    public string name;
    public int sortOrder;
    public float speed;
    public List<MapGroup> groups = new List<MapGroup>();
}

[Serializable]
public class MLayer {

    /// <summary>
    /// 描画順
    /// </summary>
    public int sortOrder;

    /// <summary>
    /// 地図
    /// </summary>
    public List<MItem> items = new List<MItem>();
}

[Serializable]
public class MItem
{
    /// <summary>
    /// グループ内で使用
    /// </summary>
    public int index;

    /// <summary>
    /// エディタした名前
    /// </summary>
    public string name;

    /// <summary>
    /// 使用素材
    /// </summary>
    public UnityEngine.GameObject itemPrefab;
}
