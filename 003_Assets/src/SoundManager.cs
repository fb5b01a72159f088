using UnityEngine;

/// <summary>
/// Placeholder sound component that holds no state and does nothing.
/// </summary>
public class SoundManager : MonoBehaviour {
	
	
	public SoundManager()
	{
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
