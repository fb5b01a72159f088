/*
 * Holds an ordered list of item transforms and hands them out one per call, marking the group done
 * each time the list wraps around.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGroup 
{
	private bool m_IsDone;
	private int m_Index;
	private List<Transform> m_Items = new List<Transform>();
	private Transform m_getItem;

	public CGroup()
	{
		Index = 0;
		IsDone = false;
	}

	/// <summary>
	/// Clears only the done flag; Index is already back at 0 after a full pass.
	/// </summary>
	public void Reset()
	{
		IsDone = false;
	}

	public void AddItem(Transform _item)
	{
		m_Items.Add(_item);
	}

	/// <summary>
	/// Returns null when the list is empty. After the last item, Index resets to 0 and IsDone is
	/// set, so a 3-item group sets IsDone on its third call.
	/// </summary>
	public Transform GetItem()
	{
		m_getItem = null;
		if (Index < m_Items.Count)
		{
			m_getItem = m_Items[Index];
			Index++;
			if (Index == m_Items.Count)
			{
				IsDone = true;
				Index = 0;
			}
		}
		return m_getItem;
	}

	public bool IsDone
	{
		get
		{
			return m_IsDone;
		}
		set
		{
			m_IsDone = value;
		}
	}

	public int Index
	{
		get
		{
			return m_Index;
		}
		set
		{
			m_Index = value;
		}
	}

}
