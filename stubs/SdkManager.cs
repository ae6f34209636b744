// Stand-in for the payment SDK (billing): no store is reached. Pay always answers unpaid: it logs that
// and grants nothing.
public class SdkManager
{
    private static readonly SdkManager instance = new SdkManager();

    public static SdkManager Instance
    {
        get { return instance; }
    }

    public void Pay(string product, string text)
    {
        UnityEngine.Debug.Log(string.Format("Pay {0} ({1}): unpaid, nothing granted", product, text));
    }
}
