/*
 * Runs one turret slot in the fight UI. Reset loads the slot's turret from the tutorial or the
 * saved selection, and SetById draws it and, for slot 0, equips it. A click switches to this
 * turret and calls FightPanel.CdTurretSwitch. Cd runs the Cding coroutine, which drains CdMask
 * over SwitchCd seconds and blocks clicks while it runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class TurretIcon : MonoBehaviour, IPointerClickHandler
{
    public int Index;
    public Image Icon;
    public Image Frame;
    public Image CdMask;
    public Text Level;

    bool cding = false;
    /// <summary>
    /// -1 means the slot has no turret.
    /// </summary>
    int id = -1;
    int level = -1;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!GameManager.IsGamePlaying())
        {
            return;
        }

        if (cding)
        {
            return;
        }

        if (id == -1 || level <= 0)
        {
            return;
        }
        if (TurretManager.GetCurrentTurretId() == id)
        {
            return;
        }

        // Select runs last, so this icon's frame is set after FightPanel.DeselectAllTurrets.
        TurretManager.SwitchTurret(id, level, true);
        FightPanel.CdTurretSwitch();
        FightPanel.DeselectAllTurrets();
        Select();
    }

    public void Reset(bool ignoreDefault)
    {
        cding = false;
        // StopCoroutine with a string stops coroutines started by name, which is how Cd starts
        // Cding.
        StopCoroutine("Cding");

        // Slot 3 is always hidden on reset.
        if (Index == 3)
        {
            gameObject.SetActive(false);
            return;
        }

        var selected = DataManager.GetFirstPlay() ? TutorialManager.GetSelectedTurrets() : DataManager.GetSelectedTurrets();
        id = level = -1;
        if (selected.Count > Index)
        {
            id = selected[Index];
            level = DataManager.GetFirstPlay() ? TutorialManager.GetTurretLevel() : DataManager.GetTurretLevel(id);
        }

        SetById(id, level, ignoreDefault);
    }

    public void SetById(int idd, int lv, bool ignoreDefault)
    {
        id = idd;
        level = lv;

        Level.gameObject.SetActive(id != -1 && level > 0);
        Level.text = level.ToString();

        Icon.enabled = (id != -1 && level > 0);
        Frame.sprite = id != -1 && level > 0 ? (Index == 0 ? TurretManager.Instance.SelectedSprite : TurretManager.Instance.NormalSprite) : TurretManager.Instance.DisableSprite;

        if (id != -1 && level > 0)
        {
            Icon.sprite = TurretManager.GetSprite(id, level);
        }

        CdMask.fillAmount = 0;

        // Only slot 0 equips its turret, and only when ignoreDefault is false.
        if (Index == 0 && !ignoreDefault)
        {
            TurretManager.SwitchTurret(id, level, false);
        }
    }

    public void Cd()
    {
        // StartCoroutine can't run on an inactive object, so hidden slots skip the cooldown.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        StartCoroutine("Cding");
    }

    public void Deselect()
    {
        Frame.sprite = id != -1 && level > 0 ? TurretManager.Instance.NormalSprite : TurretManager.Instance.DisableSprite;
    }

    public void Select()
    {
        Frame.sprite = TurretManager.Instance.SelectedSprite;
    }

    IEnumerator Cding()
    {
        cding = true;
        float cd = TurretManager.Instance.SwitchCd;
        float remainCd = cd;
        CdMask.fillAmount = 1;
        while (remainCd > 0)
        {
            remainCd -= Time.deltaTime;
            // This is the fraction of the cooldown left. For example, with a 2-second cooldown and
            // 0.5 seconds left, the mask is 0.25 full.
            float amount = remainCd / cd;
            CdMask.fillAmount = amount;
            yield return null;
        }
        cding = false;
    }
}
