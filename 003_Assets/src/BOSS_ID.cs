/// <summary>
/// Target IDs above BOSS4 (401: fights won) count fights; the score targets 301 and 302 lie below it.
/// </summary>
public enum BOSS_ID
{
    BOSS4 = 400
}
