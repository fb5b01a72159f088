using UnityEngine;

/// <summary>
/// 游戏内解锁列表——枪械
/// </summary>
public class CLbGuns : MonoBehaviour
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
