/// <summary>
/// Key of CPurchaseInfo.attireDictionary; no code names a value yet.
/// </summary>
public enum Attire
{
}
