/// <summary>
/// Record names of the three save slots, indexed by slot.
/// </summary>
public static class XMLPath
{
    public static string[] ROLE_RECORDS = new string[] { "role1", "role2", "role3" };
    public static string[] ACHIEVEMENT_RECORDS = new string[] { "achievement1.xml", "achievement2.xml", "achievement3.xml" };
}
