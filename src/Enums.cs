/// <summary>
/// Values start at 1, not 0.
/// </summary>
public enum EnemyType
{
    /// <summary>
    /// 红色
    /// </summary>
    Red = 1,

    /// <summary>
    /// 蓝色
    /// </summary>
    Blue,

    /// <summary>
    /// 绿色
    /// </summary>
    Green,
}

/// <summary>
/// 炮塔类型
/// </summary>
public enum TurretType
{
    Crossbow = 0,
    Gatling,
    Mortar,
    Cannon,
    Rocket1,
    Crystal,
    Machinegun,
    Hammer,
    Tesla,
    Rocket2,
    Acid,
    Fire,
    Gauss,
    Laser,
    Plasma,
}

public enum AttackType
{
    Melee,
    Range,
}

/// <summary>
/// 武器类型
/// </summary>
public enum F3DFXType
{
    Vulcan = 0,
    SoloGun,
    Sniper,
    ShotGun,
    Seeker,
    RailGun,
    PlasmaGun,
    PlasmaBeam,
    PlasmaBeamHeavy,
    LightningGun,
    FlameRed,
    LaserImpulse,
}

/// <summary>
/// 图像质量
/// </summary>
public enum WaterQuality
{
    /// <summary>
    /// Explicit values, ordered from low to high quality.
    /// </summary>
    High = 2,
    Medium = 1,
    Low = 0,
}
