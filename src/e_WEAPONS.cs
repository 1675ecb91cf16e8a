/// <summary>
/// ENUM contains the title for various WEAPONS.
/// Reference for the Weapons scripts
/// </summary>
public enum e_WEAPONS
{
    /// <summary>
    /// This is a default ENUM TYPE 
    /// </summary>
    None,
    /// <summary>
    /// Values are implicit, so inserting or reordering entries renumbers every later weapon; None
    /// stays first as the default zero.
    /// </summary>
    ShotGun_1,
    ShotGun_2,
    ShotGun_3,
    ShotGun_4,
    ShotGun_5,
    ShotGun_6,
    ShotGun_7,
    ShotGun_8,
    ShotGun_9,
    ShotGun_10,
    ShotGun_11,
    ShotGun_12,
    ShotGun_13,
    Blaster,
    CQ16,
    Pistol_1,
    M64C,
    AK47,
    AKM,
    Revolver,
    Pistol_2,
    AK_74U,
    M4A1,
    Skorpion_VZ,
    UMP_45,
    M1897,
    PersonalDefence,
    Slugger,
    SMG3,
    SubMachine,
    Makarov,
    Gun1911,
    M249,
    AK_12,
    SG_1100,
    Sniper1,
    RPG,
    Pistol3,
    Beretta,
    KSVK,
    Thumper,
    PDR,
    Carbine,
    HMG,
    QK,
    M4WLD,
    HPG,
    M107,
    M1911,
    BFG
}
