/*
 * Reads turret parameters from the turrets table, whose rows are keyed by the turret type's
 * integer value and the level joined with an underscore. Each static getter builds that key and
 * asks DatabaseManager for one column as a string, int or float. GetDataByTypeAndLevel gathers the
 * combat values into a new TurretData and overwrites every instance field, so the field defaults
 * only show on an instance created with new directly. Name, description, unlock chapter, cost and
 * DPS text are read on demand and are not stored on the instance.
 */
using UnityEngine;

public class TurretData
{
    public const string TURRETS = "turrets";

    //子弹飞行速度
    public float ProjectileVelocity = 20;
    //物理攻击力
    public float PhysicAtk = 50;
    //魔法攻击力
    public float MagicAtk = 50;
    //真实伤害
    public float RealAtk = 50;
    //攻击间隔
    public float AttackInterval = 1;
    //每秒持续伤害百分比（百分之多少的攻击力）
    public float ContinueDamagePercentage;
    //每秒持续伤害持续时间
    public float ContinueDamageDuration;
    //减速百分比
    public float SpeedDown;
    //减速持续时间
    public float SpeedDownDuration;
    //击飞距离
    public float KnockbackDistance;
    //物理、魔法防御力降低百分比
    public float DefDown;
    //物理、魔法防御力降低持续时间
    public float DefDownDuration;
    //双发子弹命中概率
    public float DoubleShootRate;
    //直线长度
    public float StraightHitLength;
    //爆炸半径
    public float ExplosionRadius;
    //眩晕命中概率
    public float ShockRate;
    //眩晕持续时间
    public float ShockDuration;
    //影响敌人数上限
    public int MaxAffectEnemies;
    //暴击命中概率
    public float CriticalRate;
    //暴击伤害倍率
    public float CriticalDamage;

    /// <summary>
    /// Filled from the KillTime column by GetDataByTypeAndLevel, like the fields above.
    /// </summary>
    public float KillTime;

    /// <summary>
    /// Every getter builds the id the same way: a type whose enum value is 3 at level 2 looks up
    /// row "3_2", so table ids must follow that pattern exactly.
    /// </summary>
    public static string GetName(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetString(TURRETS, string.Format("{0}_{1}", (int)type, level), "Name");
    }

    public static string GetDesc(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetString(TURRETS, string.Format("{0}_{1}", (int)type, level), "Desc");
    }

    /// <summary>
    /// Integer columns go through GetInt, so a missing cell reads as 0 and a cell that cannot be
    /// converted reads as int.MinValue.
    /// </summary>
    public static int GetUnlockChapter(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetInt(TURRETS, string.Format("{0}_{1}", (int)type, level), "UnlockChapter");
    }

    public static int GetCost(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetInt(TURRETS, string.Format("{0}_{1}", (int)type, level), "Cost");
    }

    /// <summary>
    /// Returned as text, not a number, so whatever the table holds in the DPS cell is passed
    /// through unchanged; a missing row or cell gives an empty string.
    /// </summary>
    public static string GetDps(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetString(TURRETS, string.Format("{0}_{1}", (int)type, level), "DPS");
    }
    
    /// <summary>
    /// Float columns go through GetFloat, so a missing cell reads as 0 and an unconvertible one
    /// reads as float.MinValue, a sentinel distinct from any ordinary stat.
    /// </summary>
    public static float GetPhysicAtk(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "PhysicAtk");
    }
    
    public static float GetMagicAtk(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "MagicAtk");
    }
    
    public static float GetRealAtk(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "RealAtk");
    }

    public static float GetAttackInterval(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "AttackInterval");
    }

    public static float GetProjectileVelocity(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "ProjectileVelocity");
    }

    //每秒持续伤害百分比
    public static float GetContinueDamagePercentage(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "ContinueDamagePercentage");
    }

    public static float GetContinueDamageDuration(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "ContinueDamageDuration");
    }

    public static float GetSpeedDown(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "SpeedDown");
    }

    public static float GetSpeedDownDuration(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "SpeedDownDuration");
    }

    public static float GetKnockbackDistance(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "KnockbackDistance");
    }

    public static float GetDefDown(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "DefDown");
    }

    public static float GetDefDownDuration(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "DefDownDuration");
    }

    public static float GetDoubleShootRate(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "DoubleShootRate");
    }

    public static float GetStraightHitLength(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "StraightHitLength");
    }

    public static float GetExplosionRadius(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "ExplosionRadius");
    }

    public static float GetShockRate(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "ShockRate");
    }

    public static float GetShockDuration(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "ShockDuration");
    }

    /// <summary>
    /// This is the only integer combat column, and fractional table values are rounded to even by
    /// Convert, so 2.5 becomes 2.
    /// </summary>
    public static int GetMaxAffectEnemies(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetInt(TURRETS, string.Format("{0}_{1}", (int)type, level), "MaxAffectEnemies");
    }

    public static float GetCriticalRate(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "CriticalRate");
    }

    public static float GetCriticalDamage(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "CriticalDamage");
    }

    public static float GetKillTime(TurretType type, int level)
    {
        return DatabaseManager.Instance.GetFloat(TURRETS, string.Format("{0}_{1}", (int)type, level), "KillTime");
    }

    /// <summary>
    /// Issues 21 separate lookups, each rebuilding the same row id string, with no caching of the
    /// row between them; an unknown type or level gives an instance of zeros, because every missing
    /// cell converts to 0.
    /// </summary>
    public static TurretData GetDataByTypeAndLevel(TurretType type, int level)
    {
        return new TurretData
            {
                ProjectileVelocity = GetProjectileVelocity(type, level),
                PhysicAtk = GetPhysicAtk(type, level),
                MagicAtk = GetMagicAtk(type, level),
                RealAtk = GetRealAtk(type, level),
                AttackInterval = GetAttackInterval(type, level),
                ContinueDamagePercentage = GetContinueDamagePercentage(type, level),
                ContinueDamageDuration = GetContinueDamageDuration(type, level),
                SpeedDown = GetSpeedDown(type, level),
                SpeedDownDuration = GetSpeedDownDuration(type, level),
                KnockbackDistance = GetKnockbackDistance(type, level),
                DefDown = GetDefDown(type, level),
                DefDownDuration = GetDefDownDuration(type, level),
                DoubleShootRate = GetDoubleShootRate(type, level),
                StraightHitLength = GetStraightHitLength(type, level),
                ExplosionRadius = GetExplosionRadius(type, level),
                ShockRate = GetShockRate(type, level),
                ShockDuration = GetShockDuration(type, level),
                MaxAffectEnemies = GetMaxAffectEnemies(type, level),
                CriticalRate = GetCriticalRate(type, level),
                CriticalDamage = GetCriticalDamage(type, level),
                KillTime = GetKillTime(type, level)

            };
    }
}
