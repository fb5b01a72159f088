/// <summary>
/// Pet indexes (pet ID minus 1001).
/// </summary>
public static class PetID
{
    public const int BAT = 0;
    public const int V_MONSTER = 6;
}
