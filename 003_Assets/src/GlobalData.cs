/// <summary>
/// Session data: the level played, the save slots' names and empty flags, and the current player's
/// name. Plain values: GameManager makes a new one on each enable, so every session starts from
/// these defaults.
/// </summary>
public class GlobalData
{
    public int GameLevel = 0;

    public string CurID = string.Empty;

    public string UsernameOne = string.Empty;

    public string UsernameTwo = string.Empty;

    public string UsernameThree = string.Empty;

    // A slot counts as empty until a name is entered for it this session.
    public bool IsDataOneEmpty = true;

    public bool IsDataTwoEmpty = true;

    public bool IsDataThreeEmpty = true;
}
