/*
 * Answers tutorial questions per level. Rows of the tutorial_buy table are keyed by the level
 * number as text and give a turret, a coin amount, an original price text and a discount, while a
 * fixed list of levels maps to skill ids for a second offer. IsTutorialLevel and IsExpSkillLevel
 * both return true only when DataManager reports the player does not yet own that turret or skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialBuyData : MonoBehaviour 
{
	public const string TUTORIALBUY = "tutorial_buy";

    /// <summary>
    /// Must stay in step with GetExpSkillId, which maps the two sets in parallel, so levels 6 and
    /// 16 both map to skill 2.
    /// </summary>
    private static List<int> expSkillLevels = new List<int>() { 6, 7, 8, 9, 16, 17, 18, 19 };

    public static bool IsTutorialLevel(int currentLevel)
    {
        int turret = DatabaseManager.Instance.GetInt(TUTORIALBUY, currentLevel.ToString(), "Turret");
        // A failed conversion returns int.MinValue and also lands here; a missing Turret cell
        // reads as 0 and goes on to the ownership check.
        if (turret < 0) //turret==(-1) 表示此关不特殊，没有特定的炮
        {
            return false;
        }
        if (DataManager.GetTurretLevel(turret) > 0)
        {
            return false;
        }
        return true;
    }

    public static int GetTurret(int currentLevel)
    {
        return DatabaseManager.Instance.GetInt(TUTORIALBUY, currentLevel.ToString(), "Turret");
    }

    public static int GetCoin(int currentLevel)
    {
        return DatabaseManager.Instance.GetInt(TUTORIALBUY, currentLevel.ToString(), "Coin");
    }

    public static string GetOrigin(int currentLevel)
    {
        return DatabaseManager.Instance.GetString(TUTORIALBUY, currentLevel.ToString(), "Original");
    }

    public static int GetDiscount(int currentLevel)
    {
        return DatabaseManager.Instance.GetInt(TUTORIALBUY, currentLevel.ToString(), "Discount");
    }

    public static bool IsExpSkillLevel(int level)
    {
        if (!expSkillLevels.Contains(level))
            return false;
        int skillId = GetExpSkillId(level);
        if (skillId == -1)
            return false;
        if (DataManager.GetSkillLevel(skillId) > 0) //已经有该技能了，不弹出降价的教程
            return false;
        return true;
    }

    public static int GetExpSkillId(int level)
    {
        if (level == 6 || level == 16) return 2;
        if (level == 7 || level == 17) return 3;
        if (level == 8 || level == 18) return 4;
        if (level == 9 || level == 19) return 5;
        return -1;
    }
}
