using UnityEngine;

/// <summary>
/// Holds the battle's two cameras: the one that sees the world and the one that draws the UI.
/// </summary>
public class HudManager : MonoBehaviour
{
    private static HudManager instance;
    public static HudManager Instance
    {
        get { return instance; }
    }

    public Camera GameCamera;
    public Camera UICamera;

    void Awake()
    {
        instance = this;
    }
}
