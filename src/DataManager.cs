using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs. A new player owns turret 0 at level 1 and has it as
/// the only chosen battle turret, has reached level 1, and is in the first play until the tutorial
/// ends.
/// </summary>
public static class DataManager
{
    /// <summary>
    /// 0 means locked, 1 to 3 are the levels.
    /// </summary>
    public static int GetTurretLevel(int id)
    {
        return PlayerPrefs.GetInt("TurretLevel" + id, id == 0 ? 1 : 0);
    }

    public static void TurretLevelUp(int id)
    {
        PlayerPrefs.SetInt("TurretLevel" + id, GetTurretLevel(id) + 1);
    }

    /// <summary>
    /// The chosen battle turrets slot by slot; -1 marks an empty slot before a filled one.
    /// </summary>
    public static List<int> GetSelectedTurrets()
    {
        return PlayerPrefs.GetString("SelectedTurrets", "0").Split(',').Select(int.Parse).ToList();
    }

    public static void SetSelectedTurret(int slot, int id)
    {
        var selected = GetSelectedTurrets();
        while (selected.Count <= slot)
        {
            selected.Add(-1);
        }
        selected[slot] = id;
        PlayerPrefs.SetString("SelectedTurrets", string.Join(",", selected));
    }

    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("CurrentLevel", 1);
    }

    public static int GetCoin()
    {
        return PlayerPrefs.GetInt("Coin", 0);
    }

    public static void AddCoin(int delta)
    {
        PlayerPrefs.SetInt("Coin", GetCoin() + delta);
    }

    public static bool GetFirstPlay()
    {
        return PlayerPrefs.GetInt("FirstPlay", 1) == 1;
    }

    public static void SetFirstPlay(bool firstPlay)
    {
        PlayerPrefs.SetInt("FirstPlay", firstPlay ? 1 : 0);
    }

    public static int GetSkillLevel(int id)
    {
        return PlayerPrefs.GetInt("SkillLevel" + id, 0);
    }
}
