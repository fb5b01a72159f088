/*
 * Turns a MapLayer's data into CGroups of prefab transforms and tracks which group is current. It
 * also carries the loop, auto-move and auto-clear flags copied from CMapFeatures.
 */
using UnityEngine;
using System.Collections.Generic;

public class CLayer
{
	private bool m_IsDone;
	private bool m_IsLoop;
	private bool m_AutoMove;
	private bool m_AutoClearPreviousMaps;
	private int m_indexOfGroup;

	private CGroup m_newGroup;
	private Transform newItem;
	public List<Transform> m_curretnItems = new List<Transform>();
	public List<CGroup> m_groups = new List<CGroup>();

	public CLayer(CMapFeatures _features)
	{
		IndexOfGroup = 0;
		IsDone = false;
		IsLoop = _features.m_isLoop;
		AutoMove = _features.m_autoMove;
		AutoClearPreviousMaps = _features.m_autoClearPreviousMaps;
	}

	/// <summary>
	/// Same as the overload below, except that it first overwrites the loop and auto-move flags
	/// taken from the features.
	/// </summary>
	public void AddGroupList(MapLayer _layer, bool _isLoop, bool _autoMove)
	{
		IsLoop = _isLoop;
		AutoMove = _autoMove;
		for (int i = 0; i < _layer.groups.Count; i++)
		{
			m_newGroup = new CGroup();

			for (int j = 0; j < _layer.groups[i].items.Count; j++)
			{
				m_newGroup.AddItem(_layer.groups[i].items[j].itemPrefab.transform);
			}
			m_groups.Add(m_newGroup);
		}
	}
	
	public void AddGroupList(MapLayer _layer)
	{
		for (int i = 0; i < _layer.groups.Count; i++)
		{
			m_newGroup = new CGroup();

			for (int j = 0; j < _layer.groups[i].items.Count; j++)
			{
				m_newGroup.AddItem(_layer.groups[i].items[j].itemPrefab.transform);
			}
			m_groups.Add(m_newGroup);
		}
	}

	/// <summary>
	/// Returns the current group until it reports done, then clears that flag and advances. With 3
	/// groups, finishing group 2 wraps the index to 0. A looping layer then returns group 0 again,
	/// while a non-looping layer marks itself done and returns null. An empty layer always returns
	/// null.
	/// </summary>
	public CGroup GetGroup()
	{
		CGroup temp = null;
		if (m_groups.Count > 0)
		{
			if (m_groups[IndexOfGroup].IsDone == true)
			{
				if (IndexOfGroup < m_groups.Count - 1)
				{
					m_groups[IndexOfGroup].IsDone = false;
					IndexOfGroup++;
					temp = m_groups[IndexOfGroup];
				}
				else
				{
					IndexOfGroup = 0;

					if (IsLoop == true)
					{
						// Group 0 was already cleared when it was passed over, so only the last
						// group's done flag still needs resetting before the loop restarts.
						m_groups[m_groups.Count - 1].IsDone = false;
						temp = m_groups[IndexOfGroup];
					}
					else
					{
						IsDone = true;
						temp = null;
					}
				}
			}
			else
			{
				temp = m_groups[IndexOfGroup];
			}
		}
		return temp;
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

	public bool IsLoop
	{
		get
		{
			return m_IsLoop;
		}
		set
		{
			m_IsLoop = value;
		}
	}

	public int IndexOfGroup
	{
		get
		{
			return m_indexOfGroup;
		}
		set
		{
			m_indexOfGroup = value;
		}
	}

	public bool AutoMove
	{
		get
		{
			return m_AutoMove;
		}
		set
		{
			m_AutoMove = value;
		}
	}

	public bool AutoClearPreviousMaps
	{
		get
		{
			return m_AutoClearPreviousMaps;
		}
		set
		{
			m_AutoClearPreviousMaps = value;
		}
	}

}
