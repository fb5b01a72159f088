using System.Security.Cryptography;
using System.Text;

public static class StringUtils
{
    /// <summary>
    /// Lower-case hex MD5 of the UTF-8 bytes of the text.
    /// </summary>
    public static string ToMD5(string _text)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(_text));
        StringBuilder result = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            result.Append(hash[i].ToString("x2"));
        }
        return result.ToString();
    }
}
