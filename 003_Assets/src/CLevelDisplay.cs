/*
 * Lights a row of level marks. Awake hides them all, ShowLevel turns on the first _level marks,
 * and AddOneLevel lights the next mark with its own scale tween.
 */
using UnityEngine;

public class CLevelDisplay : MarsBehaviour
{
    private int currentLevel = 0;

    public GameObject[] levelItems;
    public TweenScale[] levelScales;

    void Awake()
    {
        for (int i = 0; i < levelItems.Length; i++)
        {
            levelItems[i].SetActive(false);
        }
    }

    public void ShowLevel(int _level)
    {
        if (_level > levelItems.Length)
        {
            return;
        }
        currentLevel = _level;
        for (int i = 0; i < _level; i++)
        {
            levelItems[i].SetActive(true);
        }

    }

    /// <summary>
    /// From currentLevel 2 it becomes 3, lights levelItems[2] and plays levelScales[2]; levelScales
    /// must line up with levelItems by index.
    /// </summary>
    public void AddOneLevel()
    {
        if (currentLevel >= levelItems.Length)
        {
            return;
        }
        currentLevel++;
        levelItems[currentLevel - 1].SetActive(true);
        levelScales[currentLevel - 1].ResetToBeginning();
        levelScales[currentLevel - 1].PlayForward();
    }
}
