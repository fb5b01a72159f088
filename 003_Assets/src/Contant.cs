using System;
using System.Collections.Generic;
using UnityEngine;

public static class Contant
{
    /// <summary>
    /// Scroll speed of each of the 8 map layers; layer 1 is the hero's.
    /// </summary>
    public static float[] LayerSpeed = new float[] { 5f, 4f, 3.5f, 3f, 2.5f, 2f, 1.5f, 1f };
    /// <summary>
    /// Each layer's share of the target's height: its speed over layer 1's.
    /// </summary>
    public static float[] LayerHeightMass = new float[] { 1.25f, 1f, 0.875f, 0.75f, 0.625f, 0.5f, 0.375f, 0.25f };
    public const string MapEnd = "MapEnd";
    public const int Score2Holy = 100;
    /// <summary>
    /// Revive costs indexed by revive count (CUIReborn reads entry 5).
    /// </summary>
    public static int[] RebornHolyCost = new int[] { 100, 200, 300, 400, 500, 600 };
    public static int[] RebornCost = new int[] { 10, 20, 30, 40, 50, 60 };
    //levels 0 to 7
    public const int MaxGameLevel = 7;
    /// <summary>
    /// Seconds spent in each map type before the next one.
    /// </summary>
    public static Dictionary<CMapType, int> MapTimes = new Dictionary<CMapType, int>();

    static Contant()
    {
        foreach (CMapType type in Enum.GetValues(typeof(CMapType)))
        {
            MapTimes[type] = 100;
        }
    }

    public static string RecordPath
    {
        get { return Application.persistentDataPath; }
    }

    public static string ConfigPath
    {
        get { return Application.persistentDataPath; }
    }
}
