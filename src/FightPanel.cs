/*
 * Keeps the battle's turret bar as a static instance so that other code can start the switch
 * cooldown or deselect on every icon at once. The static calls do nothing until Awake has run, and
 * Start resets each icon before the bar's first frame.
 */
using UnityEngine;

/// <summary>
/// The battle's turret bar. Its slots are reset when the battle starts.
/// </summary>
public class FightPanel : MonoBehaviour
{
    private static FightPanel instance;

    public TurretIcon[] TurretIcons;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        for (int i = 0; i < TurretIcons.Length; i++)
        {
            TurretIcons[i].Reset(false);
        }
    }

    public static void CdTurretSwitch()
    {
        if (instance == null)
        {
            return;
        }

        for (int i = 0; i < instance.TurretIcons.Length; i++)
        {
            instance.TurretIcons[i].Cd();
        }
    }

    public static void DeselectAllTurrets()
    {
        if (instance == null)
        {
            return;
        }

        for (int i = 0; i < instance.TurretIcons.Length; i++)
        {
            instance.TurretIcons[i].Deselect();
        }
    }
}
