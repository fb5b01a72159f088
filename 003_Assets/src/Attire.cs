/// <summary>
/// Key of CPurchaseInfo.attireDictionary.
/// </summary>
public enum Attire
{
}
