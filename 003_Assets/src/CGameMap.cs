/*
 * Builds and drives an eight-layer scrolling map from a Map description. Each of the eight
 * CGameLayer slots receives a CLayer of item groups per added map, and layer 1 acts as the ground
 * layer that decides when the map ends. The constructor only prepares layer data, so Init or
 * InitAt must run before Update or Move to spawn the map root and one layer object per slot under
 * it. Update refreshes layer 1 every frame and the other layers on staggered frame intervals
 * through two delegates. Move, MoveAway and the mirror methods then shift every layer object
 * together, each at its own speed.
 */
using UnityEngine;
using System;

[Serializable]
public class CGameMap
{
	public bool m_isEnd;
	private Map m_Map;
	private CMapType m_type;
	/// <summary>
	/// Fixed at eight slots; every loop in this class assumes indices 0 to 7, and Map.MapLayers
	/// must have at least eight entries.
	/// </summary>
	public CGameLayer[] m_GameLayers = new CGameLayer[8];
	public delegate void MapHandler(int index);
	private float m_layerDistance;
	private bool m_autoClearPreviousMaps;
	private CMapFeatures[] m_Features = new CMapFeatures[8];
	private Vector3 m_direction;
	
	private bool isMirror = false;
	
	public Transform m_MapObject;
	/// <summary>
	/// Refresh handler for every layer except the ground; chosen once in SetLayerOneOfFight
	/// according to the map type.
	/// </summary>
	private MapHandler MapSpawnUpdate;
	/// <summary>
	/// Ground (layer 1) handler; EndTheMap unsubscribes it, so it stops running once the map has
	/// ended.
	/// </summary>
	private MapHandler MapGroundSpawnUpdate;
	private float m_currentMoveDistance;
	
	public Transform target;
	private float wantedHeight;
	private float currentHeight;

	public CGameMap(CMapType _type, Map _map, CMapFeatures _features)
	{
		m_Map = _map;
		m_type = _type;
		m_layerDistance = 3.2f;
		m_autoClearPreviousMaps = _features.m_autoClearPreviousMaps;
		InitLayerInfos(_type, _map, _features);
	}
	
	/// <summary>
	/// Gives each slot a fresh CGameLayer holding one CLayer built from the matching map layer,
	/// then lets SetLayerOneOfFight replace layer 1 for fight maps.
	/// </summary>
	private void InitLayerInfos(CMapType _type, Map _map, CMapFeatures _features)
	{
		for (int i = 0; i < 8; i++)
		{
			m_GameLayers[i] = new CGameLayer();
			CLayer my_layer = new CLayer(_features);
			my_layer.AddGroupList(_map.MapLayers[i]);
			m_GameLayers[i].AddGameLayer(my_layer, true);
		}
		SetLayerOneOfFight(_map, _type, _features);
		
		MapGroundSpawnUpdate += UpdateGroundLayer;
	}

	/// <summary>
	/// Appends the next map's layers behind the current ones; a map layer with no groups is not
	/// queued, so that slot keeps only its earlier layers.
	/// </summary>
	private void AddLayerInfos(CMapType _type, Map _map, CMapFeatures _features)
	{
		for (int i = 0; i < 8; i++)
		{
			CLayer my_layer = new CLayer(_features);
			my_layer.AddGroupList(_map.MapLayers[i]);
			if (_map.MapLayers[i].groups.Count == 0)
			{
				my_layer.IsDone = true;
			}
			else
			{
				m_GameLayers[i].AddGameLayer(my_layer, true);
			}
		}
	}

	/// <summary>
	/// True when layers 1 and 2 each hold at most one queued CLayer, meaning no further map is
	/// waiting behind the current one.
	/// </summary>
	public bool GetLayerNumIsZero()
	{
		if (m_GameLayers[1].m_Layers.Count > 1 || m_GameLayers[2].m_Layers.Count > 1)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// For fight maps, layer 1 is rebuilt as a non-looping run of three groups: group 0, one random
	/// group, then group 1. Random.Range with ints excludes the upper bound, so with 6 groups the
	/// first two fights pick index 4 or 5 and later fights pick 2 or 3.
	/// </summary>
	private void SetLayerOneOfFight(Map _map, CMapType _type, CMapFeatures _features)
	{
		int tempGroupNum = _map.MapLayers[1].groups.Count;
		int tempIndex = 0;
		int tempIndex1 = 0;
		if(_type.Equals(CMapType.Map_FIGHT))
		{
			m_GameLayers[1].m_Layers.Clear();
			
			CMapFeatures my_features = new CMapFeatures(_features.m_isLoop, _features.m_autoMove, _features.m_autoClearPreviousMaps);
			my_features.m_isLoop = false;
			CLayer my_layer = new CLayer(my_features);
			
			MapLayer my_Map = new MapLayer();
			my_Map.groups.Add(_map.MapLayers[1].groups[0]);
			if(MarsSingelton<GameRecord>.Instance.FightCount < 2)
			{
				tempIndex = UnityEngine.Random.Range(tempGroupNum - 2, tempGroupNum);
			}
			else
			{
				tempIndex = UnityEngine.Random.Range(2, tempGroupNum - 2);
			}
			my_Map.groups.Add(_map.MapLayers[1].groups[tempIndex]);
			my_Map.groups.Add(_map.MapLayers[1].groups[1]);
			my_layer.AddGroupList(my_Map);
			
			m_GameLayers[1].AddGameLayer(my_layer, false);
			// Fight maps pass false as the second argument to CGameLayer.Update; other maps pass
			// true.
			MapSpawnUpdate += UpdateLayerWithoutDestroy;
		}
		else
		{
			MapSpawnUpdate += UpdateLayer;
		}
	}
	
	public void Init()
	{
		m_MapObject = SpawnMap();

		for (int i = 0; i < 8; i++)
		{
			m_GameLayers[i].Init(SpawnLayer(i));
		}
	}

	public void InitAt(Vector3 _position)
	{
		// The root and every layer are placed at the given x and y, with z forced to 0.
		m_MapObject = SpawnMap(new Vector3(_position.x, _position.y, 0));

		for (int i = 0; i < 8; i++)
		{
			m_GameLayers[i].Init(SpawnLayer(i, new Vector3(_position.x, _position.y, 0)));
		}
	}
	
	/// <summary>
	/// Needs at least eight positions: the map root takes _positions[1] and each layer takes its
	/// own entry, z forced to 0.
	/// </summary>
	public void InitAt(Vector3[] _positions)
	{
		m_MapObject = SpawnMap(new Vector3(_positions[1].x, _positions[1].y, 0));
		
		for (int i = 0; i < 8; i++)
		{
			m_GameLayers[i].Init(SpawnLayer(i, new Vector3(_positions[i].x, _positions[i].y, 0)));
		}
	}
	
	public void AddMap(MapSpawnManager.CTypeToMap _map)
	{
		AddLayerInfos(_map.m_Type, _map.m_Map, _map.m_Features);
		TransToNext();
	}

	/// <summary>
	/// Removes items one at a time from the front of each layer until none remain, then despawns
	/// the layer objects and finally the map root they are parented to.
	/// </summary>
	public void DestroyAll()
	{
		for (int i = 0; i < 8; i++)
		{
			while (m_GameLayers[i].m_Items.Count > 0) 
			{
				m_GameLayers[i].RemoveItemAt(0);
			}
			
			CTransform.Despawn(m_GameLayers[i].m_layerObject);
		}
		CTransform.Despawn(m_MapObject);
	}
	
	/// <summary>
	/// Switches the ground layer's front CLayer to auto-move so the map scrolls away, and removes
	/// the ground handler so it runs only until this point.
	/// </summary>
	public void EndTheMap()
	{
		m_isEnd = true;
		m_GameLayers[1].m_Layers[0].AutoMove = true;
		MapGroundSpawnUpdate -= UpdateGroundLayer;
	}

	/// <summary>
	/// While auto-moving, the map ends once its root reaches x &lt;= 0 on a non-looping ground
	/// layer, or when a requested transition finds the current group done with no further CLayer
	/// queued. If another CLayer is queued, the front one is dropped and the transition flag is
	/// cleared instead. Without auto-move, a pending transition ends the map at once.
	/// </summary>
	public void UpdateGroundLayer(int index)
	{
		if (m_GameLayers[1].m_Layers[0].AutoMove)
		{
			if (m_MapObject.position.x <= 0 && m_GameLayers[1].m_Layers[0].IsLoop == false)
			{
				EndTheMap();
			}
			
			if (m_GameLayers[1] != null && m_GameLayers[1].TransToNextLayer && m_GameLayers[1].GetGroup() != null && m_GameLayers[1].GetGroup().IsDone == true)
			{
				if (m_GameLayers[1].m_Layers.Count <= 1)
				{
					EndTheMap();
				}
				else
				{
					m_GameLayers[1].RemoveLayerAt(0);
					m_GameLayers[1].TransToNextLayer = false;
				}
			}
			m_GameLayers[1].Update(m_GameLayers[1].GetEnd(), true, index);
		}
		else
		{
			if(m_GameLayers[1].TransToNextLayer){
				EndTheMap();
			}
		}
	}
	
	public void UpdateLayer(int index)
	{
		m_GameLayers[index].Update(m_GameLayers[index].GetEnd(), true, index);
	}

	public void UpdateLayerWithoutDestroy(int index)
	{
		m_GameLayers[index].Update(m_GameLayers[index].GetEnd(), false, index);
	}
	
	private Vector3 GetEndOfLayer(int index)
	{
		return m_GameLayers[index].GetEnd();
	}

	/// <summary>
	/// The ground layer refreshes every frame, and the others refresh on coprime frame intervals so
	/// they rarely coincide. For example, frame 187 (11 × 17) refreshes both layer 0 and layer 2.
	/// </summary>
	public void Update()
	{
		if (MapSpawnUpdate != null)
		{
			if (Time.frameCount % 11 == 0)
			{
				MapSpawnUpdate(0);
			}
			
			if(MapGroundSpawnUpdate != null)
			{
				MapGroundSpawnUpdate(1);
			}
			
			if (Time.frameCount % 17 == 0)
			{
				MapSpawnUpdate(2);
			}
			
			if (Time.frameCount % 19 == 0)
			{
				MapSpawnUpdate(3);
			}
			
			if (Time.frameCount % 23 == 0)
			{
				MapSpawnUpdate(4);
			}
			
			if (Time.frameCount % 29 == 0)
			{
				MapSpawnUpdate(5);
			}
			
			if (Time.frameCount % 31 == 0)
			{
				MapSpawnUpdate(6);
			}
			
			if (Time.frameCount % 37 == 0)
			{
				MapSpawnUpdate(7);
			}
		}
	}
	
	/// <summary>
	/// Refreshes the ground layer and then every other layer in the same call, skipping only the
	/// given index.
	/// </summary>
	public void UpdateWithOut(int index)
	{
		if(MapGroundSpawnUpdate != null)
		{
			MapGroundSpawnUpdate(1);
		}
		
		for (int i = 0; i < 8; i++)
		{
			if (i != 1 && i != index)
			{
				MapSpawnUpdate(i);
			}
		}
	}
	
	/// <summary>
	/// Scrolls only while layer 1 stays at x &lt;= 0 and its end stays at x &gt;= 11.36 after a
	/// step at LayerSpeed[1]. The actual move then scales each layer by its own speed and by
	/// speedTimes.
	/// </summary>
	public void Move(Vector3 _direction, float speedTimes)
	{
		Vector3 deltaPosition = _direction * Contant.LayerSpeed[1] * Time.deltaTime;
		if (m_GameLayers[1].LayerObject.position.x + deltaPosition.x <= 0)
		{
			if (GetEndOfLayer(1).x + deltaPosition.x >= 11.36f)
			{
				m_direction = _direction;
				for (int i = 0; i < 8; i++)
				{
					m_GameLayers[i].m_layerObject.position += _direction * Contant.LayerSpeed[i] * speedTimes * Time.deltaTime;
				}
				m_direction = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Scrolls left only while the ground layer's front CLayer is auto-moving; MoveAway below
	/// scrolls unconditionally.
	/// </summary>
	public void Move(float speedTimes)
	{
		if (m_GameLayers[1].m_Layers[0].AutoMove)
		{
			UpdateJump();
			for (int i = 0; i < 8; i++)
			{
				m_GameLayers[i].m_layerObject.position += Vector3.left * Contant.LayerSpeed[i] * speedTimes * Time.deltaTime;
			}
		}
	}

	public void MoveAway(float speedTimes)
	{
		UpdateJump();
		for (int i = 0; i < 8; i++)
		{
			m_GameLayers[i].m_layerObject.position += Vector3.left * Contant.LayerSpeed[i] * speedTimes * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// A looping front layer in slot 0 flags every slot for transition; otherwise only layer 1 is
	/// flagged, and only when slot 0 is not auto-moving.
	/// </summary>
	public void TransToNext()
	{
		if (m_GameLayers[0].m_Layers[0].IsLoop == true)
		{
			for (int i = 0; i < 8; i++)
			{
				m_GameLayers[i].TransToNextLayer = true;
			}
		}
		else
		{
			if (m_GameLayers[0].m_Layers[0].AutoMove == false)
			{
				m_GameLayers[1].TransToNextLayer = true;
			}
		}
	}

	public Vector3 GetLayerEndAt(int index)
	{
		return m_GameLayers[index].GetEnd();
	}

	public bool AutoClearPreviousMaps
	{
		get
		{
			return m_autoClearPreviousMaps;
		}
	}
	
	private Transform SpawnMap()
	{
		return CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, "GameMap", Vector3.zero, Quaternion.identity);
	}

	private Transform SpawnMap(Vector3 _position)
	{
		return CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, "GameMap", _position, Quaternion.identity);
	}
	
	private Transform SpawnLayer(int index)
	{
		// Offsets grow with the index: for index 2 with aspect 1.5, the position is (-4.8, -3.2,
		// 6.4). Parenting to m_MapObject requires SpawnMap to have run first, as Init and InitAt
		// do.
		Transform temp = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, "GameMapLayer", new Vector3(-3.2f * MarsSingelton<CameraController>.Instance.GetScreenAspect() * (index - 1), m_layerDistance * (1 - index), m_layerDistance * index), Quaternion.identity, m_MapObject);
		// Scale is (2·index+1)/3, so layer 0 is 1/3, layer 1 is 1 and layer 7 is 5, balancing the
		// growing depth.
		float localScale = (index * 2 + 1) / 3.0f;
		temp.localScale = new Vector3(localScale, localScale, 1.0f);
		return temp;
	}

	private Transform SpawnLayer(int index, Vector3 position)
	{
		Transform temp = CTransform.Instantiate(MarsSingelton<GameManager>.Instance.spawnPool, "GameMapLayer", position + new Vector3(-3.2f * MarsSingelton<CameraController>.Instance.GetScreenAspect() * (index - 1), m_layerDistance * (1 - index), m_layerDistance * index), Quaternion.identity, m_MapObject);
		float localScale = (index * 2 + 1) / 3.0f;
		temp.localScale = new Vector3(localScale, localScale, 1.0f);
		return temp;
	}
	
	private void UpdateJump()
	{
	}
	
	private void JumpAction()
	{
		for (int i = 0; i < 8; i++)
		{
			wantedHeight = target.position.y;
			currentHeight = m_GameLayers[i].LayerObject.position.y;

			currentHeight = wantedHeight * Contant.LayerHeightMass[i];
			
			CTransform.SetY(m_GameLayers[i].LayerObject, currentHeight);
		}
	}

	public CMapType GetMapType()
	{
		return m_type;
	}
	
	/// <summary>
	/// Negates each layer's z, so 6.4 becomes -6.4. The isMirror flag keeps repeated calls from
	/// flipping the layers back.
	/// </summary>
	public void DoMirror()
	{
		if(isMirror == true)
		{
			return;
		}
		
		isMirror = true;
		for(int i = 0; i < m_GameLayers.Length; i++)
		{
			Transform myTransform = m_GameLayers[i].LayerObject;
			myTransform.position = myTransform.position - new Vector3(0,0, 2 * m_GameLayers[i].LayerObject.position.z);
		}
	}
	
	/// <summary>
	/// Applies the same z negation, restoring the depths set before DoMirror.
	/// </summary>
	public void UnDoMirror()
	{
		if(isMirror == false)
		{
			return;
		}
		
		isMirror = false;
		for(int i = 0; i < m_GameLayers.Length; i++)
		{
			Transform myTransform = m_GameLayers[i].LayerObject;
			myTransform.position = myTransform.position - new Vector3(0,0, 2 * m_GameLayers[i].LayerObject.position.z);
		}
	}

	public void ClearMap()
	{
		this.DestroyAll();
	}
}
