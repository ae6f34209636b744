/*
 * Drives one turret entry in the upgrade panel. Refresh reads the saved level and toggles the
 * lock, level, normal and selected visuals, while click and drag events go to the shared
 * TurretPanel instance. Level 0 means locked. The panel decides selection and calls Select or
 * Deselect, and Refresh reapplies the selected look whenever isSelected is set. Dragging writes
 * the panel's shared DragObject, IsDragging and DraggingIndex fields.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TurretButton : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int Id;
    public Image Turret;
    public Transform Normal;
    public Transform Selected;
    public Transform SelectedLabel;
    public Text Level;
    public Transform Lock;
    public Transform LockSelect;
    public Transform CanUnlock;
    public bool CanUnlockIndicator;

    public int level;
    int unlockLevel;
    bool isSelected;

    public void Refresh()
    {
        level = DataManager.GetTurretLevel(Id);
        RefreshCanUnlock();

        Lock.gameObject.SetActive(level < 1);

        Level.text = level.ToString();
        Level.gameObject.SetActive(level > 0);

        Turret.gameObject.SetActive(true);
        Normal.gameObject.SetActive(level > 0);
        Selected.gameObject.SetActive(false);

        LockSelect.gameObject.SetActive(false);

        // A locked turret (level 0) shows its level-1 sprite, and higher levels use their own.
        Turret.sprite = TurretManager.GetSprite(Id, level == 0 ? level + 1 : level); // 0 -> 1

        SelectedLabel.gameObject.SetActive(DataManager.GetSelectedTurrets().Contains(Id));

        if (isSelected)
        {
            Select();
        }
    }

    void RefreshCanUnlock()
    {
        CanUnlockIndicator = false;
        // Level 3 is treated as the top level, so nothing further can be unlocked.
        if (level == 3)
        {
            CanUnlockIndicator = false;
        }
        else
        {
            // Asks for the chapter that opens the next level and compares it with current
            // progress. For example, at level 1 this is the level-2 requirement.
            unlockLevel = TurretData.GetUnlockChapter((TurretType)Id, level + 1);
            if (unlockLevel <= DataManager.GetCurrentLevel())
            {
                CanUnlockIndicator = true;
            }
        }

        CanUnlock.gameObject.SetActive(CanUnlockIndicator);
        CanUnlock.Find("Text").GetComponent<Text>().text = level > 0 ? "可升级" : "可解锁";
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        TurretPanel.Instance.Select(Id);
    }

    public void Deselect()
    {
        Selected.gameObject.SetActive(false);
        LockSelect.gameObject.SetActive(false);

        Turret.gameObject.SetActive(true);
        Normal.gameObject.SetActive(level > 0);
        Lock.gameObject.SetActive(level < 1);

        isSelected = false;
    }

    public void Select()
    {
        Lock.gameObject.SetActive(level < 1);

        Turret.gameObject.SetActive(true);
        Normal.gameObject.SetActive(false);
        Selected.gameObject.SetActive(level > 0);
        LockSelect.gameObject.SetActive(level < 1);

        isSelected = true;
    }

    #region drag

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Locked turrets can't be dragged. The same check in OnDrag and OnEndDrag keeps them from
        // touching the panel's drag state.
        if (level < 1)
        {
            return;
        }

        TurretPanel.Instance.DragObject.sprite = TurretManager.GetSprite(Id, level);
        TurretPanel.Instance.DragObject.gameObject.SetActive(true);
        TurretPanel.Instance.IsDragging = true;
        TurretPanel.Instance.DraggingIndex = Id;

        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData data)
    {
        if (level < 1)
        {
            return;
        }

        SetDraggedPosition(data);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (level < 1)
        {
            return;
        }
        TurretPanel.Instance.DragObject.gameObject.SetActive(false);
        TurretPanel.Instance.IsDragging = false;
        // -1 marks that no turret is being dragged.
        TurretPanel.Instance.DraggingIndex = -1;
    }

    private void SetDraggedPosition(PointerEventData data)
    {
        var rt = TurretPanel.Instance.DragObject.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        // Maps the pointer onto the drag image's plane. If the point can't be mapped, the image
        // keeps its last position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(TurretPanel.Instance.DragObject.rectTransform, data.position, data.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }
    #endregion
}
