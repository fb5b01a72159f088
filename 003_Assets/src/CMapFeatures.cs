/*
 * Bundles the loop, auto-move and auto-clear flags that each CLayer copies when it is constructed.
 */
using UnityEngine;
using System;

[Serializable]
public class CMapFeatures 
{
	public bool m_isLoop;
	public bool m_autoMove;
	public bool m_autoClearPreviousMaps;
	
	public CMapFeatures(bool _loop, bool _autoMove, bool _autoClearPreviousMaps)
	{
		m_isLoop = _loop;
		m_autoMove = _autoMove;
		m_autoClearPreviousMaps = _autoClearPreviousMaps;
	}
}
