/*
 * Hides every star on Awake; ShowLightStars then turns on the first _count stars, where _count
 * must not exceed lightStars.Length, and it never hides any.
 */
using UnityEngine;

public class CStarDisplay : MarsBehaviour 
{
    public GameObject[] lightStars;

    void Awake()
    {
        for (int i = 0; i < lightStars.Length; i++)
        {
            lightStars[i].SetActive(false);
        }
    }
 
    public void ShowLightStars(int _count)
    {
        for (int i = 0; i < _count; i++)
        {
            lightStars[i].SetActive(true);
        }
    }
     
}
