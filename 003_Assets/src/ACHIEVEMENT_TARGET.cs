/// <summary>
/// Target IDs of the score achievements (CGridTask: 301 best score, 302 total score).
/// </summary>
public enum ACHIEVEMENT_TARGET
{
    ACHIEVE_LEVEL_SCORE = 301,
    GET_SCORE = 302
}
