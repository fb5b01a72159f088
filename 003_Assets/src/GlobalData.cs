/// <summary>
/// The level played and the current player's name, values of the session; the save slots' names
/// and empty flags, kept in the Record named by GameSettings.GlobalRecord_Key: read when GlobalData
/// is made, written when one of them is set.
/// </summary>
public class GlobalData
{
    public int GameLevel = 0;

    public string CurID = string.Empty;

    Record record = new Record();

    public GlobalData()
    {
        record.Load(GameSettings.GlobalRecord_Key);
    }

    public string UsernameOne { get { return record.GetString("UsernameOne", string.Empty); } set { SetString("UsernameOne", value); } }

    public string UsernameTwo { get { return record.GetString("UsernameTwo", string.Empty); } set { SetString("UsernameTwo", value); } }

    public string UsernameThree { get { return record.GetString("UsernameThree", string.Empty); } set { SetString("UsernameThree", value); } }

    // A slot counts as empty until a name has been entered for it.
    public bool IsDataOneEmpty { get { return record.GetInt("IsDataOneEmpty", 1) == 1; } set { SetInt("IsDataOneEmpty", value ? 1 : 0); } }

    public bool IsDataTwoEmpty { get { return record.GetInt("IsDataTwoEmpty", 1) == 1; } set { SetInt("IsDataTwoEmpty", value ? 1 : 0); } }

    public bool IsDataThreeEmpty { get { return record.GetInt("IsDataThreeEmpty", 1) == 1; } set { SetInt("IsDataThreeEmpty", value ? 1 : 0); } }

    void SetString(string _key, string _value)
    {
        record.SetString(_key, _value);
        record.Save();
    }

    void SetInt(string _key, int _value)
    {
        record.SetInt(_key, _value);
        record.Save();
    }
}
