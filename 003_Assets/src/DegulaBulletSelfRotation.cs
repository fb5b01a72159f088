using UnityEngine;

public class DegulaBulletSelfRotation : MonoBehaviour
{
    private Transform myTransform;

    /// <summary>
    /// 自旋速度
    /// </summary>
    public float rotSpeed;

    /// <summary>
    /// Rotation always uses the y axis; rotAxis is not read.
    /// </summary>
    public int rotAxis;

    private Vector3 yAxis = new Vector3(0, 1, 0);

    // Use this for initialization
    void OnEnable()
    {
        myTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        myTransform.Rotate(yAxis, rotSpeed * Time.deltaTime);
    }
}
