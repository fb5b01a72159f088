/*
 * Defines a goods record with an ID and two counts, plus a static int-keyed lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoodsInfo 
{
	public int goodsID;
	public int holyCount;
	public int gemCount;
}
public class AttireInfo
{
	public static Dictionary<int,GoodsInfo> cardDictionary = new Dictionary<int, GoodsInfo>();
}
