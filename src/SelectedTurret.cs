using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A battle slot: Index is its place in DataManager's chosen turrets. On the turret screen a card
/// dragged onto it becomes its turret.
/// </summary>
public class SelectedTurret : MonoBehaviour, IDropHandler
{
    public int Index;
    public Image Icon;

    public void Refresh()
    {
        var selected = DataManager.GetSelectedTurrets();
        int id = selected.Count > Index ? selected[Index] : -1;

        Icon.enabled = id != -1;
        if (id != -1)
        {
            Icon.sprite = TurretManager.GetSprite(id, DataManager.GetTurretLevel(id));
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (!TurretPanel.Instance.IsDragging)
        {
            return;
        }

        DataManager.SetSelectedTurret(Index, TurretPanel.Instance.DraggingIndex);
        TurretPanel.Instance.RefreshSelection();
    }
}
