using UnityEngine;

public class PartnerSpawnPoint : MarsBehaviour {
	
	private Transform m_character;
	
	private Transform m_partnerTransform;
	
	private Transform myTransform;
	
	// Use this for initialization
	void OnEnable () {
		// Requires GameInfo's role to be set before this object is enabled.
		m_character = MarsSingelton<GameInfo>.Instance.role.m_Character;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	private void RegisterPartner()
	{
	}
	
}
