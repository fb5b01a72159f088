/// <summary>
/// Bases of the kill target IDs: PLAYER + 1 is enemy index 0 (101), SUPPLY + 1 is boss index 0 (201).
/// </summary>
public enum AIR_TYPE
{
    PLAYER = 100,
    SUPPLY = 200
}
