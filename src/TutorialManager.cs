using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The first play's tutorial, shown through its overlay. Its battle uses the red, blue and green
/// turrets that the hints name, all at one level.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance;

    public TutorialPanel Panel;

    void Awake()
    {
        instance = this;
    }

    public static List<int> GetSelectedTurrets()
    {
        return new List<int>() { (int)TurretType.Gatling, (int)TurretType.Rocket1, (int)TurretType.Laser };
    }

    public static int GetTurretLevel()
    {
        return 1;
    }

    /// <summary>
    /// Back on the main screen during the first play, the last step points at the start button.
    /// </summary>
    public static void OnTurretPanelClose()
    {
        if (instance == null || !DataManager.GetFirstPlay())
        {
            return;
        }

        instance.Panel.ShowDialogStep10();
        instance.Panel.ShowArrowAtStartLevel();
    }

    /// <summary>
    /// Ends the tutorial: the lifted controls go back and the overlay is hidden.
    /// </summary>
    public static void Skip()
    {
        if (instance == null)
        {
            return;
        }

        DataManager.SetFirstPlay(false);
        instance.Panel.ResetAll();
        instance.Panel.gameObject.SetActive(false);
    }
}
