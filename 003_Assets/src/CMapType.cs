/// <summary>
/// Values are explicit, so reordering entries never changes a map's number.
/// </summary>
public enum CMapType

{

    Map_IN = 0,//出生村落
    Map_INSIDE_T_STORE = 1,//出生村落地下店铺
    Map_OUT = 2,//野外宝箱地图
    Map_FIGHT = 3,//战斗一
    Map_FIGHT_T01 = 4,//战斗二
    Map_FIGHT_T02 = 5,//战斗三
    Map_FIGHT_T03 = 6,//战斗四
    Map_STORE = 7,//主城
    Map_IN02 = 8,//随机屋子
    Map_IN_T = 9,//随机屋子出路
    Map_IN_T2 = 10,
    Map_OUT_T_IN = 11,
    Map_STORE_T = 12,//主城争夺
    Map_NightOutSide = 13,//夜晚野外
    Map_NightOutSide_T = 14,//夜晚野外出路
    Map_Boss_Duyan = 15,
    Map_Boss_Wuyao = 16,
    Map_Boss_Degula = 17,
    Map_BossTransition = 18,
    Map_Fight_T04 = 19,
    Map_BossTransition2 = 20,//最终战斗
    Map_INSIDE2_T = 21,
    /// <summary>
    /// Means no map; a default CMapType is Map_IN, not NULL.
    /// </summary>
    NULL =22
}
