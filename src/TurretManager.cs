using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turret art and the turret in use during a battle. TurretSprites holds three sprites a turret, one
/// a level, in the order of TurretPanel's models.
/// </summary>
public class TurretManager : MonoBehaviour
{
    private static TurretManager instance;
    public static TurretManager Instance
    {
        get { return instance; }
    }

    public Sprite SelectedSprite, NormalSprite, DisableSprite;
    public List<Sprite> TurretSprites;

    /// <summary>
    /// Seconds before the player may switch turrets again.
    /// </summary>
    public float SwitchCd = 2;

    int currentTurretId = -1;

    void Awake()
    {
        instance = this;
    }

    public static Sprite GetSprite(int id, int level)
    {
        if (instance == null)
        {
            return null;
        }

        return instance.TurretSprites[id * 3 + level - 1];
    }

    public static int GetCurrentTurretId()
    {
        if (instance == null)
        {
            return -1;
        }

        return instance.currentTurretId;
    }

    /// <summary>
    /// byPlayer is true for a switch the player clicked, false when the battle puts its first turret
    /// in use.
    /// </summary>
    public static void SwitchTurret(int id, int level, bool byPlayer)
    {
        if (instance == null)
        {
            return;
        }

        instance.currentTurretId = id;
    }
}
