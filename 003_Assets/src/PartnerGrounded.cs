using UnityEngine;

public class PartnerGrounded : MarsBehaviour {

	public LayerMask groundMask;
	public Transform GroundTransform;
	public bool applyGround = true;
	
	private Transform groundedLight;
	private Transform myTransform;
	private ScienceMonsterController m_controller;

	// Use this for initialization
	void Start () {
		// Cached in Start, so it is unset before the first frame.
		myTransform = this.transform;

		// Null when no ScienceMonsterController is on this object.
		m_controller = this.GetComponent<ScienceMonsterController>();

	}
	
	// Update is called once per frame
	void Update () {
		if(applyGround)
		{
		}
		
	}
	
	void OnDrawGizmos()
	{
	}
}
