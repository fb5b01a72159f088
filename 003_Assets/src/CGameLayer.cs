/*
 * Builds a strip of map pieces under one layer transform from a queue of CLayer entries, reading
 * only the first entry. GetGroup walks that layer's groups and may shuffle them, and AddItem
 * spawns each group's prefabs end to end at the previous piece's MapEnd marker. Init runs after
 * AddGameLayer has queued layers: a looping layer starts with two pieces, and any other layer
 * spawns all of its pieces at once. Update keeps a looping layer fed as it scrolls, or drops a
 * finished layer when another is queued.
 */
using UnityEngine;
using System.Collections.Generic;

public class CGameLayer {
	private bool m_IsDone;
	public Transform m_layerObject;
	/// <summary>
	/// Queue of layers; index 0 is the active one, and RemoveLayerAt(0) moves on to the next.
	/// </summary>
	public List<CLayer> m_Layers = new List<CLayer>();
	/// <summary>
	/// Spawned pieces in spawn order: index 0 is the oldest, and new pieces attach to the last one.
	/// </summary>
	public List<Transform> m_Items = new List<Transform>();
	private int m_IndexOfLayer;
	private bool m_TransToNextLayer;
	private CLayer m_CurrentLayer;
	private Transform m_newItem;
	private int m_interval = 10;
	private Vector3 m_nextPosition;
	private bool m_isRandom;


	public CGameLayer () {
		m_isRandom = false;
	}

	/// <summary>
	/// 初始化LayerObject，然后根据类型添加area
	/// </summary>
	/// <param name="_layerObject">Layer object.</param>
	public void Init(Transform _layerObject) {
		LayerObject = _layerObject;
		if(m_Layers.Count > 0) {
			//如果是loop地图，先加载两个
			if(m_Layers[0].IsLoop) {
				if(GetGroup() != null){
					AddItem(m_layerObject,GetGroup());
					// The second piece goes to the first piece's MapEnd marker. GetEnd returns
					// zero only when nothing is spawned, and AddItem ignores a zero position.
					AddItem(m_layerObject, GetGroup(), GetEnd());
				}
			}else {
				if(GetGroup() != null){
					AddItem(m_layerObject,GetGroup());
				}
				// GetGroup returns null once it passes the last group and marks the layer done,
				// which ends this loop.
				while(GetGroup() != null){
					AddItem(m_layerObject, GetGroup(), GetEnd());
				}
			}
		}
	}

	public void Update(Vector3 _position, bool destroy, int layerIndex) {
		if(m_Layers.Count > 0) {
			if(m_Layers[0].IsLoop) {
				if(m_Layers[0] != null) {
					// While a transition is pending, GetGroup keeps returning the current group,
					// so the old layer is dropped only after that group finishes and a next layer
					// exists.
					if(m_TransToNextLayer && m_Layers.Count > 1 && GetGroup() != null && GetGroup().IsDone) {
						RemoveLayerAt(0);
						m_TransToNextLayer = false;
					}
					UpdateParkour(_position, destroy, layerIndex);
				}
			}else if(!m_Layers[0].IsDone) {
				while(GetGroup() != null){
					AddItem(m_layerObject, GetGroup(), GetEnd());
				}
			}
			if(m_Layers[0].IsDone && m_Layers.Count > 1 && !m_Layers[0].IsLoop) {
				RemoveLayerAt(0);
			}
		}
	}

	private void UpdateParkour(Vector3 _position, bool _destroy, int _layerIndex) {
		m_nextPosition = _position;
		//在最后间隔的下一个当前吃添加一个新的间隔

		if(m_Items.Count >= 2) {
			// The threshold is 5.68*aspect*(1 - layerIndex). With an aspect factor of 1, layer 0
			// fires at x ≤ 5.68, layer 1 at x ≤ 0 and layer 2 at x ≤ -5.68.
			if(m_Items[m_Items.Count-1].position.x <= -5.68f*MarsSingelton<CameraController>.Instance.GetAspectTimes()*_layerIndex+5.68f*MarsSingelton<CameraController>.Instance.GetAspectTimes()){
				if(_destroy) {
					RemoveItemAt(0);
				}
				AddItem(m_layerObject,GetGroup(), m_nextPosition);
			}
		}else{
			AddItem(m_layerObject,GetGroup(),_position);
		}
	}

	public void AddGameLayer(CLayer _layer, bool _isRandom) {
		m_Layers.Add(_layer);
		m_isRandom = _isRandom;
	}

	public void RemoveLayerAt(int _index) {
		m_Layers.RemoveAt(_index);
	}

	/// <summary>
	/// The first piece sits at the parent's local origin. Later pieces start at the world position
	/// of the previous piece's MapEnd child, so they chain without gaps.
	/// </summary>
	public void AddItem(Transform _layerParent, CGroup _group) {
		if(m_Items.Count == 0){
			m_newItem = SpawnItem(_group.GetItem(), Vector3.zero, Quaternion.identity, _layerParent);
			if(m_newItem != null) {
				m_newItem.localPosition = Vector3.zero;
				m_newItem.localScale = Vector3.one;
				m_Items.Add(m_newItem);
			}

		} else {
			m_newItem = SpawnItem(_group.GetItem(), m_Items[m_Items.Count-1].FindChild(Contant.MapEnd).position, Quaternion.identity, _layerParent);
			m_newItem.localScale = Vector3.one;
			if(m_newItem != null) {
				m_Items.Add(m_newItem);
			}
		}
		m_newItem = null;
	}
	public void AddItem(Transform _layerParent, CGroup _group, Vector3 _position) {
		if(_group != null && _position != Vector3.zero) {
			m_newItem = SpawnItem(_group.GetItem(), _position, Quaternion.identity, _layerParent);
			m_newItem.localScale = Vector3.one;
			if(m_newItem != null) {
				m_Items.Add(m_newItem);
			}
			m_newItem = null;
		}
	}
	public void RemoveItemAt(int _index) {
		DespawnItem(m_Items[_index]);
		m_Items.RemoveAt(_index);
	} 

	/// <summary>
	/// Has side effects. When the current group is done and no transition is pending, it resets
	/// that group and advances IndexOfGroup. A loop layer wraps to 0; any other layer is marked
	/// done and null is returned. Returns null if there are no groups.
	/// </summary>
	public CGroup GetGroup() {
		CGroup group = null;
		if(m_Layers[0].m_groups.Count > 0) {
			if(m_Layers[0].m_groups[m_Layers[0].IndexOfGroup].IsDone) {
				if(!m_TransToNextLayer) {
					// The shuffle runs as group 0 finishes, so group 0 stays first while groups
					// 1..Count-1 are reordered. Layers with two or fewer groups are never
					// shuffled.
					if(m_Layers[0].IndexOfGroup == 0 && m_Layers[0].m_groups.Count > 2 && m_isRandom) {
						ResetArrayList(m_Layers[0].m_groups, 1, m_Layers[0].m_groups.Count-1);
					}
					if(m_Layers[0].IndexOfGroup < m_Layers[0].m_groups.Count-1) {
						m_Layers[0].m_groups[m_Layers[0].IndexOfGroup].Reset();
						m_Layers[0].IndexOfGroup ++;
						group = m_Layers[0].m_groups[m_Layers[0].IndexOfGroup];
					} 
					else if (m_Layers[0].IsLoop){
						m_Layers[0].m_groups[m_Layers[0].IndexOfGroup].Reset();
						m_Layers[0].IndexOfGroup = 0;
						group = m_Layers[0].m_groups[m_Layers[0].IndexOfGroup];
					}
					else {
						m_Layers[0].IndexOfGroup = 0;
						m_Layers[0].IsDone = true;
						group = null;
					}
				}else {
					group = m_Layers[0].m_groups[m_Layers[0].IndexOfGroup];
				}
			} else {
				group = m_Layers[0].m_groups[m_Layers[0].IndexOfGroup];
			}
		}
		return group;
	}

	private void SwapElement(List<CGroup> list, int i, int j){
		CGroup group = list[i];
		list[i] = list[j];
		list[j] = group;
	}

	private void ResetArrayList(List<CGroup> list, int oriIndex, int endIndex)
	{
		int listCount = list.Count;
		// Each position from oriIndex to endIndex is swapped with an index from Random.Next, which
		// excludes its upper bound. For 1..4, the target is 1, 2 or 3.
		for (int i = oriIndex; i <= endIndex; i++)
		{
			int randomId = new System.Random().Next(oriIndex, endIndex);
			SwapElement(list, i, randomId);
		}
	}

	public Vector3 GetEnd () {
		if(m_Items.Count > 0) {
			return m_Items[m_Items.Count-1].FindChild(Contant.MapEnd).position;
		}
		return Vector3.zero;
	}

	#region
	public Transform LayerObject
	{
		get { return m_layerObject; }
		set { m_layerObject = value; }
	}
	public bool IsDone
	{
		get { return m_IsDone; }
		set { m_IsDone = value; }
	}
	public int IndexOfLayer
	{
		get { return m_IndexOfLayer; }
		set { m_IndexOfLayer = value; }
	}
	/// <summary>
	/// While this is true, GetGroup stops advancing, and Update waits to drop the current layer.
	/// </summary>
	public bool TransToNextLayer
	{
		get { return m_TransToNextLayer; }
		set { m_TransToNextLayer = value;}
	}
	#endregion

	/// <summary>
	/// Takes the prefab from the GameManager spawn pool and zeroes local z so the piece stays in
	/// its layer's plane. Returns null for a null prefab.
	/// </summary>
	private Transform SpawnItem(Transform _item, Vector3 _position, Quaternion _rot,Transform _parent) {
		Transform transform = null;
		if(_item !=null) {
			transform = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, _item, _position, _rot, _parent);
			transform.localPosition -= new Vector3(0,0,transform.localPosition.z);
		}
		return transform;
	}
	
	private void DespawnItem(Transform _item) {
		CTransform.Destroy(MarsSingelton<GameManager>.Instance.spawnPool, _item);
		_item = null;
	}
}
