using UnityEngine;

/// <summary>
/// The shop screen, hidden until opened.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    private static ShopPanel instance;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void Open()
    {
        if (instance == null)
        {
            return;
        }

        instance.gameObject.SetActive(true);
    }
}
