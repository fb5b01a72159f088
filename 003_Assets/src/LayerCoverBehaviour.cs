/*
 * Fires once per activation when its object scrolls to x <= -5.86, telling the map manager to
 * cover or uncover the inner layers depending on m_isCover.
 */
using UnityEngine;


public class LayerCoverBehaviour : MonoBehaviour
{
    private Transform myTransform;
	private bool isUsed;
	public bool m_isCover;
	
	/// <summary>
	/// Resetting on enable lets a reused object trigger again.
	/// </summary>
	private void OnEnable()
	{
		isUsed = false;
	}

	private void Start()
	{
		myTransform = transform;
	}

	private void Update()
	{
		if (myTransform.position.x <= -5.86f && isUsed == false)
		{
			if (m_isCover == true)
			{
			    MarsSingelton<GameManager>.Instance.theMapManager.CoverInsideLayers();
			}
			else
			{
				MarsSingelton<GameManager>.Instance.theMapManager.DiscoverInsideLayers();
			}
			isUsed = true;
		}
		
	}
}
