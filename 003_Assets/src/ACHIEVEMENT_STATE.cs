/// <summary>
/// States of an achievement, as CGridTask and CItemTask read them.
/// </summary>
public static class ACHIEVEMENT_STATE
{
    public const int UNCOMPLETE = 0;
    //completed, award not claimed
    public const int AWARD = 1;
    //award claimed
    public const int UNAWARD = 2;
}
