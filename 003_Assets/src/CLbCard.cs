using UnityEngine;

/// <summary>
/// 游戏内解锁列表——包子卡
/// </summary>
public class CLbCard : MonoBehaviour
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
