/*
 * Scrolls the main texture of each water renderer sideways once this object's world x is below 12;
 * each entry of m_Waters uses the speed and offset at the same index.
 */
using UnityEngine;

public class WaterBehaviour : MonoBehaviour {
    public Transform[] m_Waters;
    public float[] m_ScrollSpeed;
    private Transform myTransform;
    private float m_distance;
    /// <summary>
    /// Sized for three entries, so m_Waters can hold at most three and m_ScrollSpeed must be at
    /// least as long as m_Waters.
    /// </summary>
    private Vector2[] m_CurOffset = new Vector2[3];
	// Use this for initialization
    void OnEnable()
    {
        myTransform = transform;
        for (int i = 0; i < m_Waters.Length; i++)
        {
            m_CurOffset[i] = Vector2.zero;
        }
    }

	// Update is called once per frame
	void Update () {

        if (myTransform.position.x < 12)
        {
            ScrollWaters();
        }
	}

    private void ScrollWaters()
    {
        for (int i = 0; i < m_Waters.Length; i++)
        {
            m_distance = m_ScrollSpeed[i] * Time.deltaTime * 0.1f;
            // Example: speed 5 at 0.02 s frames adds 0.01 per frame; once the next step would pass
            // 1, one full texture width, the offset drops back to zero.
            if (m_CurOffset[i].x + m_distance > 1)
            {
                m_CurOffset[i] = Vector3.zero;
            }
            else
            {
                m_CurOffset[i].x += m_distance;
            }
            SetOffset(m_Waters[i], m_CurOffset[i]);
        }
    }

    private void SetOffset(Transform _obj, Vector2 _offset)
    {
        _obj.renderer.material.SetTextureOffset("_MainTex", _offset);
    }
}
