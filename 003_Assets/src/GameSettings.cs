/// <summary>
/// Holds two static lease tables, string constants, and a helper that maps an identifier to a file
/// path in Unity's persistent data folder.
/// </summary>
public class GameSettings
{
    /// <summary>
    /// Seven rows of three, indexed [row, column]; rows 0 and 4 to 6 are all zero, whereas
    /// petLeaseGem zeroes only row 0.
    /// </summary>
    public static int[,] petLeaseHoly = new int[,]
	{
		{
			0,
			0,
			0
		},
		{
			180,
			525,
			1014
		},
		{
			299,
			840,
			1860
		},
		{
			388,
			1085,
			2340
		},
		{
			0,
			0,
			0
		},
		{
			0,
			0,
			0
		},
		{
			0,
			0,
			0
		}
	};
	public static int[,] petLeaseGem = new int[,]
	{
		{
			0,
			0,
			0
		},
		{
			30,
			84,
			180
		},
		{
			50,
			154,
			360
		},
		{
			60,
			175,
			360
		},
		{
			80,
			238,
			480
		},
		{
			100,
			294,
			660
		},
		{
			120,
			357,
			1020
		}
	};

    public const string FileCryptPassword = "<file-crypt-password>";
    public const string GlobalRecord_Key = "crazydoctor";
    public const string PlayerRecord_Key = "madplayer";

    public void Init()
    {
    }

    internal string GetFullPath(string identifier)
    {
        // The MD5 hash gives a fixed-length file name, and the same identifier always yields the
        // same path.
        string text = UnityEngine.Application.persistentDataPath + "/" + StringUtils.ToMD5(identifier);
        CDebug.Log.Message(text);
        return text;
    }
}
