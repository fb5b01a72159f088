/// <summary>
/// Sound effect paths under Resources: pets by pet index, guns by gun or bullet index.
/// </summary>
public static class MusicPath
{
    /// <summary>
    /// Seven paths, one per pet index from PetID.BAT (0) to PetID.V_MONSTER (6); an index of 7 or
    /// more throws IndexOutOfRangeException.
    /// </summary>
    public static string[] SFX_PET_IN = new string[] {
        "Sfx/SfxPet/Pet_In_0", "Sfx/SfxPet/Pet_In_1", "Sfx/SfxPet/Pet_In_2", "Sfx/SfxPet/Pet_In_3",
        "Sfx/SfxPet/Pet_In_4", "Sfx/SfxPet/Pet_In_5", "Sfx/SfxPet/Pet_In_6" };
    /// <summary>
    /// Parallel to SFX_PET_IN, so the same pet index picks that pet's skill sound.
    /// </summary>
    public static string[] SFX_PET_DOSKILLS = new string[] {
        "Sfx/SfxPet/Pet_DoSkill_0", "Sfx/SfxPet/Pet_DoSkill_1", "Sfx/SfxPet/Pet_DoSkill_2", "Sfx/SfxPet/Pet_DoSkill_3",
        "Sfx/SfxPet/Pet_DoSkill_4", "Sfx/SfxPet/Pet_DoSkill_5", "Sfx/SfxPet/Pet_DoSkill_6" };
    /// <summary>
    /// Ten paths, for gun or bullet index 0 to 9.
    /// </summary>
    public static string[] SFX_GUN_SHOOTS = new string[] {
        "Sfx/SfxGun/Gun_Shoot_0", "Sfx/SfxGun/Gun_Shoot_1", "Sfx/SfxGun/Gun_Shoot_2", "Sfx/SfxGun/Gun_Shoot_3", "Sfx/SfxGun/Gun_Shoot_4",
        "Sfx/SfxGun/Gun_Shoot_5", "Sfx/SfxGun/Gun_Shoot_6", "Sfx/SfxGun/Gun_Shoot_7", "Sfx/SfxGun/Gun_Shoot_8", "Sfx/SfxGun/Gun_Shoot_9" };
    /// <summary>
    /// Parallel to SFX_GUN_SHOOTS, so a shot and its hit share an index.
    /// </summary>
    public static string[] SFX_GUN_HITS = new string[] {
        "Sfx/SfxGun/Gun_Hit_0", "Sfx/SfxGun/Gun_Hit_1", "Sfx/SfxGun/Gun_Hit_2", "Sfx/SfxGun/Gun_Hit_3", "Sfx/SfxGun/Gun_Hit_4",
        "Sfx/SfxGun/Gun_Hit_5", "Sfx/SfxGun/Gun_Hit_6", "Sfx/SfxGun/Gun_Hit_7", "Sfx/SfxGun/Gun_Hit_8", "Sfx/SfxGun/Gun_Hit_9" };
    /// <summary>
    /// Two talk clips each, here and in the next array; the only valid indexes are 0 and 1.
    /// </summary>
    public static string[] SFX_COMMON_NANGUAS = new string[] { "Sfx/SfxCommon/Nangua_Talk_0", "Sfx/SfxCommon/Nangua_Talk_1" };
    public static string[] SFX_COMMON_WOMENS = new string[] { "Sfx/SfxCommon/Women_Talk_0", "Sfx/SfxCommon/Women_Talk_1" };
}
