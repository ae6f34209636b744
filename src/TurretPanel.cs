/*
 * Runs the turret upgrade screen as a singleton set in Awake. Refresh redraws every TurretButton
 * and makes sure a turret is selected. Select highlights one button and calls RefreshDetail, which
 * shows that turret's model, title, description, cost and unlock button. Turret ids double as
 * indexes into TurretButtons, and each id owns three consecutive entries in TurretTransforms.
 * OnUpgrade checks coins, raises the saved level and redraws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class TurretPanel : MonoBehaviour
{
    private static TurretPanel instance;
    public static TurretPanel Instance
    {
        get { return instance; }
    }

    public ChapterSelect SelectionPanel;

    public Transform Settings;
    public Transform Help;
    public Transform Rank;
    public Transform Bottom;

    public List<Transform> TurretTransforms;
    public List<TurretButton> TurretButtons;

    public AudioSource SwitchSound;
    public Transform SwitchEffect;

    public Text Title, Desc;
    public Transform CostTr;
    public Text Cost;
    public Button UnlockBtn;
    public Text UnlockBtnText;

    /// <summary>
    /// Stays -1 until the first Refresh picks a turret.
    /// </summary>
    public int SelectedTurret = -1;

    public SelectedTurret[] SelectedTurrets;

    public Image DragObject;

    public bool IsDragging;
    public int DraggingIndex;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Refreshes first so each CanUnlockIndicator is current, then reports the label for the first
    /// button that can be unlocked or upgraded.
    /// </summary>
    public bool CanUnlock(out string text)
    {
        Refresh();

        for (int i = 0; i < TurretButtons.Count; i++)
        {
            if (TurretButtons[i].CanUnlockIndicator)
            {
                text = TurretButtons[i].level > 0 ? "可升级" : "可解锁";
                return true;
            }
        }

        text = string.Empty;
        return false;
    }

    public void Refresh()
    {
        for (int i = 0; i < TurretButtons.Count; i++)
        {
            var button = TurretButtons[i];
            button.Refresh();
        }

        // With nothing selected yet, the first saved selected turret is chosen. This reads sel[0],
        // so the saved list must not be empty.
        if (SelectedTurret == -1)
        {
            var sel = DataManager.GetSelectedTurrets();
            Select(sel[0]);
        }

        Select(SelectedTurret);

        RefreshSelection();
    }

    public void RefreshSelection()
    {
        for (int i = 0; i < SelectedTurrets.Length; i++)
        {
            SelectedTurrets[i].Refresh();
        }

        for (int i = 0; i < TurretButtons.Count; i++)
        {
            TurretButtons[i].Refresh();
        }
    }

    public void Select(int id)
    {
        // Selecting the current turret does nothing, so RefreshDetail only runs when the selection
        // changes.
        if (id == SelectedTurret)
        {
            return;
        }

        for (int i = 0; i < TurretButtons.Count; i++)
        {
            var button = TurretButtons[i];
            button.Deselect();
        }
        // Indexes TurretButtons by turret id, so the list order must match the ids.
        TurretButtons[id].Select();
        SelectedTurret = id;
        RefreshDetail();
    }

    void RefreshDetail()
    {
        int level = DataManager.GetTurretLevel(SelectedTurret);
        // The model is visible when the turret is owned or can be unlocked now.
        bool show = level > 0 || TurretButtons[SelectedTurret].CanUnlockIndicator;
        RefreshModel(level, show);

        RefreshTitleAndDesc(level);
        RefreshCost(level);
    }

    void RefreshCost(int level)
    {
        // At level 3 there is nothing to buy, so the cost and the button are hidden.
        if (level == 3)
        {
            CostTr.gameObject.SetActive(false);
            UnlockBtn.gameObject.SetActive(false);
            return;
        }

        CostTr.gameObject.SetActive(true);
        UnlockBtn.gameObject.SetActive(true);

        Cost.text = TurretData.GetCost((TurretType)SelectedTurret, level + 1).ToString();

        int unlockChapter = TurretData.GetUnlockChapter((TurretType)SelectedTurret, level + 1);
        if (unlockChapter <= DataManager.GetCurrentLevel())
        {
            UnlockBtn.interactable = true;
            UnlockBtnText.text = level > 0 ? "升级" : "解锁";
        }
        else
        {
            UnlockBtn.interactable = false;
            // The disabled button names the chapter required. With unlockChapter 5, the text
            // starts with 5.
            UnlockBtnText.text = level > 0 ? string.Format("{0}关升级", unlockChapter) : string.Format("{0}关解锁", unlockChapter);
        }
    }

    void RefreshTitleAndDesc(int level)
    {
        Title.text = string.Format(level == 0 ? "{0}" : "{0} 等级{1}", TurretData.GetName((TurretType)SelectedTurret, level == 0 ? level + 1 : level).Trim(), level);

        string desc = TurretData.GetDesc((TurretType) SelectedTurret, level == 0 ? level + 1 : level).Trim();
        // Levels 1 and 2 also show the next level's description, while level 0 and level 3 show
        // only one.
        if (level > 0 && level < 3)
        {
            desc = string.Format("{0}\n下一级，{1}", desc, TurretData.GetDesc((TurretType) SelectedTurret, level + 1).Trim());
        }
        Desc.text = desc;
    }

    void RefreshModel(int level, bool show)
    {
        for (int i = 0; i < TurretTransforms.Count; i++)
        {
            TurretTransforms[i].gameObject.SetActive(false);
        }

        // TurretTransforms holds three models per turret, one per level. For example, turret 4 at
        // level 2 uses index 4*3+1 = 13, and level 0 uses the level-1 model.
        int index = SelectedTurret * 3 + (level == 0 ? 0 : level - 1);
        TurretTransforms[index].gameObject.SetActive(show);

        AudioManager.SpawnFx(SwitchSound);
        // Turning the effect off and on again makes it go through its enable step once more each
        // time a model is shown.
        SwitchEffect.gameObject.SetActive(false);
        SwitchEffect.gameObject.SetActive(true);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        SelectionPanel.gameObject.SetActive(false);
        Bottom.gameObject.SetActive(false);
        Settings.gameObject.SetActive(false);
        Help.gameObject.SetActive(false);
        Rank.gameObject.SetActive(false);

        Refresh();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        SelectionPanel.gameObject.SetActive(true);
        Bottom.gameObject.SetActive(true);
        Settings.gameObject.SetActive(true);
        Help.gameObject.SetActive(true);
        Rank.gameObject.SetActive(true);

        // Refreshes the chapter screen's turret list, then tells the tutorial the panel closed.
        SelectionPanel.RefreshSelectedTurrets();

        TutorialManager.OnTurretPanelClose();
    }

    public void OnUpgrade()
    {
        int level = DataManager.GetTurretLevel(SelectedTurret);
        if (level == 3)
        {
            return;
        }

        int cost = TurretData.GetCost((TurretType)SelectedTurret, level + 1);
        // When coins run short, a confirm dialog offers a purchase and the level stays unchanged.
        // Confirming calls the SDK payment, and declining opens the shop.
        if (cost > DataManager.GetCoin())
        {
            Dialog.Instance.OpenConfirm("金币不足十元购买45万金币？", (confirm, data) =>
            {
                if (confirm)
                {
                    SdkManager.Instance.Pay("product4", "30万+15万金币");
                }
                else
                {
                    ShopPanel.Open();
                }
            }, null, "购买");

            return;
        }

        // The level is raised before the coins are taken, and both use the cost read above for the
        // next level.
        DataManager.TurretLevelUp(SelectedTurret);
        DataManager.AddCoin(-cost);

        Refresh();
        // Refresh's Select call returns early for the same turret, so RefreshDetail is called
        // directly to show the new level.
        RefreshDetail();
    }

    public void PlaySwitchSound()
    {
        AudioManager.SpawnFx(SwitchSound);
    }
}
