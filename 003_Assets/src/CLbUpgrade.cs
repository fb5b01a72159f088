using UnityEngine;

/// <summary>
/// Stub unlock-list label: Start and Update are empty.
/// </summary>
public class CLbUpgrade : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
