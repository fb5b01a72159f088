using System;
using System.IO;

/// <summary>
/// The game hides its config and record files behind this class. By the project's rule it has no
/// cipher here: Encrypt and Decrypt refuse, and whatever reads or writes those files stops there.
/// </summary>
public static class DataEncryption
{
    public static string Encrypt(string _text)
    {
        throw new NotSupportedException("DataEncryption.Encrypt: the game's file cipher is not part of this project, by rule.");
    }

    public static string Decrypt(string _text)
    {
        throw new NotSupportedException("DataEncryption.Decrypt: the game's file cipher is not part of this project, by rule.");
    }

    public static void CreateTextFile(string _path, string _text)
    {
        File.WriteAllText(_path, _text);
    }
}
