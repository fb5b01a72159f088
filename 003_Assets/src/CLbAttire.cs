using UnityEngine;

/// <summary>
/// 游戏内解锁列表——服饰(花色过大会阻挡3D，需要在图片外面包边)
/// </summary>
public class CLbAttire : MonoBehaviour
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
