/*
 * Holds three static lookup tables shared by the whole program: two map int keys to goods records,
 * and one maps Attire values to AttireInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CPurchaseInfo{	
	public static Dictionary<int,GoodsInfo> gunDictionary = new Dictionary<int, GoodsInfo>();
	public static Dictionary<int,GoodsInfo> cardDictionary = new Dictionary<int, GoodsInfo>();
	public static Dictionary<Attire,AttireInfo> attireDictionary = new Dictionary<Attire, AttireInfo>();
}
