using System.Text;

/// <summary>
/// Text helpers for the table files, which are UTF-8.
/// </summary>
public static class StringHelper
{
    public static string BytesToString(byte[] bytes, int index, int count)
    {
        return Encoding.UTF8.GetString(bytes, index, count);
    }
}
