/*
 * Draws an editor gizmo grid around the current camera, with cell sizes of width and height
 * divided by 100. It also draws a red horizontal line at this object's y.
 */
using UnityEngine;

public class Grid : MonoBehaviour {
	public float mWidth;
	public float mHeight;

    public float width = 1.0f;
    public float height = 1.0f;
    public Color color = Color.white;
    	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos()
    {
        Vector3 pos = Camera.current.transform.position;

        Gizmos.color = color;

        mWidth = width / 100f;
        mHeight = height / 100f;

        // Lines span 80 units above and below the camera. With height 1 the step is 0.01, so about
        // 16000 lines are drawn, each snapped down to a multiple of the step.
        for (float y = pos.y - 80.0f; y < pos.y + 80.0f; y += mHeight)
        {
            Gizmos.DrawLine(new Vector3(-100000.0f, Mathf.Floor(y / mHeight) * mHeight, 0.0f),
                            new Vector3(100000.0f, Mathf.Floor(y / mHeight) * mHeight, 0.0f));
        }

        for (float x = pos.x - 120.0f; x < pos.x + 120.0f; x += mWidth)
        {
            Gizmos.DrawLine(new Vector3(Mathf.Floor(x / mWidth) * mWidth, -100000.0f, 0.0f),
                           new Vector3(Mathf.Floor(x / mWidth) * mWidth, 100000.0f, 0.0f));
        }
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(new Vector3(-100000.0f, transform.position.y, 0.0f), new Vector3(100000.0f, transform.position.y, 0.0f));
        }
    }
}
