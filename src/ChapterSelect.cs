using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main screen. Once the tables are in it shows the chosen battle turrets, and on its turret
/// button whether a turret can be unlocked or upgraded.
/// </summary>
public class ChapterSelect : MonoBehaviour
{
    public TurretPanel TurretPanel;
    public SelectedTurret[] SelectedTurrets;
    public Transform CanUnlockBadge;
    public Text CanUnlockText;

    void Start()
    {
        StartCoroutine(WaitForTables());
    }

    IEnumerator WaitForTables()
    {
        while (!DatabaseManager.Instance.IsInited())
        {
            yield return null;
        }

        RefreshSelectedTurrets();
    }

    public void RefreshSelectedTurrets()
    {
        for (int i = 0; i < SelectedTurrets.Length; i++)
        {
            SelectedTurrets[i].Refresh();
        }

        string text;
        CanUnlockBadge.gameObject.SetActive(TurretPanel.CanUnlock(out text));
        CanUnlockText.text = text;
    }
}
