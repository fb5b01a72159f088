/// <summary>
/// The kinds of tip TipOthers shows; the value indexes its texts and icon rows.
/// </summary>
public enum TipType
{
    T_Gun,
    T_Mask,
    T_TryRide,
    T_TryGun,
    T_First,
    T_Second,
    T_Third,
    T_BuyGun,
    T_BuyRide,
    T_Gem,
    T_Holy,
    T_LessGem,
    T_Pet
}
