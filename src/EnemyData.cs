/*
 * Reads enemy stats from the enemies table by row id, one column per static getter, and
 * GetDataById bundles all of them into a new EnemyData. Each getter goes through
 * DatabaseManager.Instance, so the tables must be loaded first. A missing column comes back as 0
 * through the manager's conversion.
 */
using UnityEngine;

public class EnemyData
{
    public const string ENEMIES = "enemies";

    public float MaxHp;
    public float Atk;
    public float PhysicDef;
    public float MagicDef;
    public float Speed;
    public float AttackInterval;
    public int Type;
    public float Scale;
    public int Model;

    public bool IsBoss;
    public bool IsSpeed;

    public static float GetMaxHp(string id)
    {
        return DatabaseManager.Instance.GetFloat(ENEMIES, id, "MaxHp");
    }
    public static float GetAtk(string id)
    {
        return DatabaseManager.Instance.GetFloat(ENEMIES, id, "Atk");
    }
    public static float GetPhysicDef(string id)
    {
        return DatabaseManager.Instance.GetFloat(ENEMIES, id, "PhysicDef");
    }
    public static float GetMagicDef(string id)
    {
        return DatabaseManager.Instance.GetFloat(ENEMIES, id, "MagicDef");
    }
    public static float GetSpeed(string id)
    {
        return DatabaseManager.Instance.GetFloat(ENEMIES, id, "Speed");
    }
    public static int GetModel(string id)
    {    
        return DatabaseManager.Instance.GetInt(ENEMIES, id, "Model");
    }
    /// <summary>
    /// A static lookup that takes the row id; despite the name, it is separate from the instance
    /// method object.GetType().
    /// </summary>
    public static int GetType(string id)
    {   
        return DatabaseManager.Instance.GetInt(ENEMIES, id, "Type");
    }
    public static float GetScale(string id)
    {   
        return DatabaseManager.Instance.GetFloat(ENEMIES, id, "Scale");
    }
    public static float GetAttackInterval(string id)
    {
        return DatabaseManager.Instance.GetFloat(ENEMIES, id, "AttackInterval");
    }
    /// <summary>
    /// Flags are stored as integers, and only exactly 1 counts as true, so 0, a missing value (read
    /// as 0) and the int.MinValue error value all give false.
    /// </summary>
    public static bool GetIsBoss(string id)
    {
        return DatabaseManager.Instance.GetInt(ENEMIES, id, "IsBoss") == 1;
    }
    public static bool GetIsSpeed(string id)
    {
        return DatabaseManager.Instance.GetInt(ENEMIES, id, "IsSpeed") == 1;
    }

    /// <summary>
    /// Performs one table lookup per field, eleven in all, against the same row id; an unknown id
    /// gives zeros and false values, not an error.
    /// </summary>
    public static EnemyData GetDataById(string id)
    {
        return new EnemyData
        {
            MaxHp = GetMaxHp(id),
            Atk = GetAtk(id),
            Speed = GetSpeed(id),
            AttackInterval = GetAttackInterval(id),
            Type = GetType(id),
            PhysicDef = GetPhysicDef(id),
            MagicDef = GetMagicDef(id),
            Scale = GetScale(id),
            Model = GetModel(id),
            IsBoss = GetIsBoss(id),
            IsSpeed = GetIsSpeed(id)
        };
    }
}
