/*
 * Keeps at most one of the levelObjs shown, chosen by index, and replays a scale tween on every
 * ShowLevel call. Enabling hides all of them and clears the current index.
 */
using UnityEngine;

public class CBagLevelDisplay : MarsBehaviour
{
    public GameObject[] levelObjs;
    public TweenScale levelScale;

    private int currentLevelIndex;

    void OnEnable()
    {
        // -1 means nothing is shown yet, so the first ShowLevel call has no object to hide.
        currentLevelIndex = -1;
        for (int i = 0; i < levelObjs.Length;i++)
        {
            levelObjs[i].SetActive(false);
        }
    }

    public void ShowLevel(int _level)
    {
        if (currentLevelIndex != _level)
        {
            if (currentLevelIndex != -1)
            {
                levelObjs[currentLevelIndex].SetActive(false);
            }

            currentLevelIndex = _level;
            levelObjs[currentLevelIndex].SetActive(true);
        }

        levelScale.ResetToBeginning();
        levelScale.PlayForward();
    }

    
}
