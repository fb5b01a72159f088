/*
 * Holds the tutorial prompt strings used by the guide flow and exposes the player's guide progress
 * as static properties. Each property reads and writes a field on the DataManager singleton. The
 * boolean setters call SaveCharacterData right after assigning, so setting a flag persists
 * character data at once. DataModel is a separate serializable holder for a string array.
 */
using UnityEngine;

public class GUIDEInfo {

	/// <summary>
	/// Entries are addressed by index, so inserting or reordering one changes the prompt every
	/// later index shows.
	/// </summary>
	public static string[] GUIDE_MESSAGE = new string[] {
		"点击商店按钮!",
		"点击升级标签",
		"选择升级的武器",
		"确认升级",
		"进入背包",
		"点击宠物按钮",
		"装备你的宠物",
		"继续游戏"
	};

	public static string[] GUIDE_TASK_MESSAGE = new string[]{
		"你有新的任务完成了",
		"点击 完成 领取奖励"
	};

	public static string GUIDE_NEWTASK_MESSAGE = "完成所有任务后可以开启下一个关卡";

	public static string[] GUIDE_PARKOUR_MESSAGE = new string[]{
		"点击!",
		"点击屏幕，跳上去",
		"在跳一次",
		"再点一次可以连跳",
		"跳到怪物头上去，消灭它"
	};

	/// <summary>
	/// GUIDEManager shows entry 0 when the card package arrives and entry 1 once the cards have
	/// come in.
	/// </summary>
	public static string[] GUIDE_CARD_MESSAGE = new string[]{
		"点击卡包",
		"滑动刮卡"
	};

	public const string FIGHT_LEFTARROW_GUIDE = "press and move left";
	public const string FIGHT_RIGHTARROW_GUIDE = "press and move right";
	public const string FIGHT_A_GUIDE = "click to jump,";
	public const string FIGHT_ATWICE_GUIDE = " click twice and jump twice";
	public const string FIGHT_B_GUIDE = "click to shoot";

	public const string GUIDE_REBORN_MESSAGE = "别担心，你还有复活的机会";

	/// <summary>
	/// Unlike the flag properties below, this setter makes no SaveCharacterData call of its own.
	/// </summary>
	public static int CurrentGuideStep
	{
		get { return MarsSingelton<DataManager>.Instance.GuideStep; }
		set { MarsSingelton<DataManager>.Instance.GuideStep = value; }
	}

	/// <summary>
	/// The setter stores the flag and then saves. Assigning the value it already holds still
	/// triggers a save.
	/// </summary>
	public static bool HasCardGuide
	{
		get { return MarsSingelton<DataManager>.Instance.HasGuideCard; }
		set {
			MarsSingelton<DataManager>.Instance.HasGuideCard = value;
		    MarsSingelton<DataManager>.Instance.SaveCharacterData();
		}
	}

	public static bool HasParkourGuide
	{
		get { return MarsSingelton<DataManager>.Instance.HasGuideParkour; }
		set
		{
			MarsSingelton<DataManager>.Instance.HasGuideParkour = value;
            MarsSingelton<DataManager>.Instance.SaveCharacterData();
		}
	}

	public static bool HasFightGuide
	{
		get { return MarsSingelton<DataManager>.Instance.HasGuideFight; }
		set {
			MarsSingelton<DataManager>.Instance.HasGuideFight = value;
		    MarsSingelton<DataManager>.Instance.SaveCharacterData();
		}
	}

	public static bool HasStoreGuide
	{
		get { return MarsSingelton<DataManager>.Instance.HasGuideStore; }
		set {
			MarsSingelton<DataManager>.Instance.HasGuideStore = value;
		    MarsSingelton<DataManager>.Instance.SaveCharacterData();
		}
	}

	public static bool HasRebornGuide
	{
		get { return MarsSingelton<DataManager>.Instance.HasGuideReborn; }
		set {
			MarsSingelton<DataManager>.Instance.HasGuideReborn = value;
		    MarsSingelton<DataManager>.Instance.SaveCharacterData();
		}
	}

	public static bool HasTaskGuide
	{
		get { return MarsSingelton<DataManager>.Instance.HasGuideTask; }
		set {
			MarsSingelton<DataManager>.Instance.HasGuideTask = value;
		    MarsSingelton<DataManager>.Instance.SaveCharacterData();
		}
	}

}
/// <summary>
/// Marked serializable so Unity's serializer can include the datas array.
/// </summary>
[System.Serializable]
public class DataModel
{
	public string [] datas;
	
}
