using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Confirm dialog, hidden until opened. Its confirm and cancel buttons call OnConfirm and OnCancel,
/// which close it and call back with the data it was opened with.
/// </summary>
public class Dialog : MonoBehaviour
{
    private static Dialog instance;
    public static Dialog Instance
    {
        get { return instance; }
    }

    public Text Content;
    public Text ConfirmText;

    System.Action<bool, object> callback;
    object data;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public void OpenConfirm(string text, System.Action<bool, object> callback, object data, string confirmText)
    {
        Content.text = text;
        ConfirmText.text = confirmText;
        this.callback = callback;
        this.data = data;
        gameObject.SetActive(true);
    }

    public void OnConfirm()
    {
        Close(true);
    }

    public void OnCancel()
    {
        Close(false);
    }

    void Close(bool confirm)
    {
        gameObject.SetActive(false);
        callback(confirm, data);
    }
}
