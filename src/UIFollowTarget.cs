/*
 * Keeps a UI element over a world object. Each LateUpdate projects the target through the game
 * camera to the screen, then onto this rect's plane through the UI camera.
 */
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Camera gameCam;
    public Camera uiCam;
    public Transform Target;
    public float randomX;

    RectTransform rect;

    void LateUpdate()
    {
        if (Target == null || gameCam == null || uiCam == null)
        {
            return;
        }

        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }

        Vector2 position = RectTransformUtility.WorldToScreenPoint(gameCam, Target.position);

        Vector3 worldPoint;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, position, uiCam, out worldPoint);

        // randomX is added to the Y coordinate.
        transform.position = new Vector3(worldPoint.x, worldPoint.y + randomX, worldPoint.z);
    }
}
