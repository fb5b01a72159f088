/// <summary>
/// Card and pack tiers, as CTabCard reads them: 0 green, 1 pink, 2 black.
/// </summary>
public static class CardColor
{
    public const int GREEN = 0;
    public const int PINK = 1;
    public const int BLACK = 2;
}
