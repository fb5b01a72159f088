/*
 * Drives a side-scrolling, multi-layer map. listMap entries are indexed by MapType. A GameMap
 * holds the active Map and one GameLayer per map layer, each parented to a layer object offset
 * along z. Each GameLayer pulls prefabs through its GameGroups, keeps two pieces spawned end to
 * end and recycles them through the spawn pool. The owner calls MyStart and then InitMapOri. After
 * that, MyUpdate scrolls the layers left and MyFixedUpdate replaces pieces that have left the
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using System.Xml.Serialization;

public class MapController : MarsSingelton<MapController>{

	/// <summary>
	/// Hands out item prefabs in order, wrapping after the last one and setting isDone on that
	/// wrap. With 3 items, calls return 0, 1 and 2, and isDone becomes true on the third.
	/// </summary>
	public class GameGroup {
		private int indexOfNextItem;
		public bool isDone;

		public List<MapItem> items = new List<MapItem>();
		private int indexOfItem;

		public GameGroup() {
			indexOfNextItem = 0;
			indexOfItem = 0;
			isDone = false;
		}

		//获取item的index
		private int GetIndexOfItem() {
			indexOfItem = indexOfNextItem;
			OperateNextItem();
			return indexOfItem;
		}
		//操作下一个item的index
		private void OperateNextItem() {
			if(indexOfNextItem < items.Count-1) {
				indexOfNextItem++;
			}else {
				indexOfNextItem = 0;
				isDone = true;
			}
		}

		public Transform GetItem() {
			return items[GetIndexOfItem()].itemPrefab.transform;
		}
	}

	/// <summary>
	/// A scrolling layer that keeps two spawned pieces, current and next, and rotates in a new
	/// piece when the current one's end marker passes x &lt; 0.
	/// </summary>
	public class GameLayer {
		private PathologicalGames.SpawnPool spawnPool;

		private int indexOfNextGroup;
		public Transform layerObj;
		public MapLayer layerInfo;
		public List<GameGroup> groups = new List<GameGroup>();
		private int indexOfGroup;

		private Transform currentItem;
		private Transform nextItem;
		private Transform endOfLayer;

		bool istransing;
		bool isDone;

		public GameLayer() {
			indexOfNextGroup = 0;
			indexOfGroup = 0;
			endOfLayer = null;
			istransing = false;
			isDone = false;
			spawnPool = MarsSingelton<GameManager>.Instance.spawnPool;
		}

		//获取group的index
		private int GetIndexOfGroup() {
			OperateIndexOfGroup();
			indexOfGroup = indexOfNextGroup;
			return indexOfGroup;
		}

		public void SetUpGroups(MapLayer _layerInfo) {
			groups.Clear();
			for(int i=0; i<_layerInfo.groups.Count; i++) {
				GameGroup gameGroup = new GameGroup();
				// The GameGroup shares the MapLayer's item list rather than copying it, and its
				// progress starts fresh, so rebuilding groups discards all progress.
				gameGroup.items = _layerInfo.groups[i].items;
				groups.Add(gameGroup);
			}
		}

		private void OperateIndexOfGroup() {
			if(groups.Count > 0){
			// A finished group is cleared so it can be replayed. If a map change is pending,
			// groups are rebuilt from the new layerInfo and play restarts at group 0. Otherwise
			// the index advances, and wrapping past the last group sets isDone.
			if(groups[indexOfGroup].isDone) {
					groups[indexOfGroup].isDone = false;
				if(istransing) {
					indexOfNextGroup = 0;
						SetUpGroups(layerInfo);
					istransing = false;
				}else {
					if(indexOfNextGroup < groups.Count-1) {
						indexOfNextGroup++;
					}else {
								isDone = true;
						indexOfNextGroup = 0;
					}	
				}	
			}
			}
		}

		/// <summary>
		/// Spawns the first two pieces, the second at the first's end marker, and tracks that
		/// marker. Nothing spawns unless two prefabs are available.
		/// </summary>
		public void SetUpLayer () {
			currentItem = GetItem();
			nextItem = GetItem()	;

			if(nextItem != null) {
				currentItem = SpawnItem(currentItem, Vector3.zero, Quaternion.identity, layerObj);
				nextItem = SpawnItem(nextItem, currentItem.FindChild(end).position, Quaternion.identity, layerObj);
				endOfLayer = currentItem.FindChild(end);
			}else {
			}
		}
		//只在游戏运行时改动
		private void SetUpLayerInRuning() {
			// Only runs when the layer has no pieces left. The first new piece goes to x screenWidth.
			if(endOfLayer == null) {
				istransing = false;
					SetUpGroups(layerInfo);

				currentItem = GetItem();
				nextItem = GetItem()	;
				if(currentItem !=null && nextItem != null) {
					currentItem = SpawnItem(currentItem, new Vector3(screenWidth, 0, 0), Quaternion.identity, layerObj);
					nextItem = SpawnItem(nextItem, currentItem.FindChild(end).position, Quaternion.identity, layerObj);
					endOfLayer = currentItem.FindChild(end);
				}
			}
		}

		public void Update () {
			if(endOfLayer != null){
				// The layer object moves left, so this fires once the current piece's end marker
				// reaches x < 0. The next piece then becomes current, and a new one spawns at its
				// end marker.
				if(endOfLayer.position.x <0) {
					DespawnItem(currentItem);
					currentItem = nextItem;
					if(currentItem != null) {
						endOfLayer = currentItem.FindChild(end);
					}else {
						endOfLayer = null;
					}

					nextItem = GetItem();
					if(nextItem != null){
						nextItem = SpawnItem(nextItem, endOfLayer.position, Quaternion.identity, layerObj);
					}
				}
			}
		}
		
		public Transform GetItem() {
			if(groups.Count > 0) {
				return groups[GetIndexOfGroup()].GetItem();
			}
			return null;
		}

		public float GetSpeed() {
			return layerInfo.speed;
		}

		/// <summary>
		/// Usually the new info takes effect only when the current group finishes. A layer with no
		/// pieces restarts at once at screenWidth.
		/// </summary>
		public void SetUpNextLayerInfo(MapLayer _layer) {
			layerInfo = _layer;
			istransing = true;
			SetUpLayerInRuning();
		}

		private Transform SpawnItem(Transform _item, Vector3 _position, Quaternion _rot,Transform _parent) {
			Transform transform = null;
			if(_item !=null) {
				transform = CTransform.Instantiate(spawnPool, _item, _position, _rot, _parent);
				transform.localPosition -= new Vector3(0,0,transform.localPosition.z);
			}
			return transform;
		}

		private void DespawnItem(Transform _item) {
			CTransform.Destroy(spawnPool, _item);
			_item = null;
		}
	}

	/// <summary>
	/// maps[0] is the active map; AddMap appends the next map before TransToNextMap is called.
	/// </summary>
	public class GameMap {
		private int indexOfMap;
		public List<Map> maps = new List<Map>();
		public List<GameLayer> layers = new List<GameLayer>();
		
		public GameMap(Map _map) {
			maps.Add(_map);
			indexOfMap = 0;
			Init();
		}

		public void AddMap(Map _map) {
			maps.Add(_map);
		}
		
		/// <summary>
		/// Needs at least two maps, and the new map must have at least as many MapLayers as there
		/// are layers. Each layer i takes MapLayers[i] of maps[1], and then maps[0] is removed so
		/// index 0 holds the new map.
		/// </summary>
		public void TransToNextMap() {
			indexOfMap ++;
			Debug.Log(maps[indexOfMap].name);
			for(int i=0; i<layers.Count; i++) {
				layers[i].SetUpNextLayerInfo(maps[indexOfMap].MapLayers[i]);
			}
			maps.RemoveAt(0);
			indexOfMap --;
		}
		
		/// <summary>
		/// Creates one GameLayer per MapLayer of the first map. GameLayer's constructor reads
		/// GameManager's spawn pool, so that singleton must exist first.
		/// </summary>
		private void Init () {
			for(int i=0; i<maps[0].MapLayers.Count; i++) {
				GameLayer layer = new GameLayer();
				layer.layerInfo = maps[0].MapLayers[i];
				layer.SetUpGroups(maps[0].MapLayers[i]);
				layers.Add(layer);
			}
		}

		public Map GetMap() {
			return maps[indexOfMap];
		}
	}

	
	GameMap g_map;
	[System.Serializable]
	public class Type2Map {
		public MapType type;
		public Map map;
	}
	public enum MapType{
		Level_1,
		Ori_1,
		Level_2,
		Ori_2,
		Fight_1,
		OriF_1,
	}

	public List<Type2Map> listMap = new List<Type2Map>();
	/// <summary>
	/// Layer i is spawned at z = 5*i, so layer 2 sits at z = 10.
	/// </summary>
	float layerDistance = 5f;

	static readonly string end = "MapEnd";
	static readonly float screenWidth = 11.36f;

	int indexOfGroup;
	int indexOfItem;
	bool initOriSucceed = false;
	Dictionary<MapType, Map> dictionaryMap = new Dictionary<MapType, Map>();

	List<GameLayer> g_layers = new List<GameLayer>();

	private PathologicalGames.SpawnPool spawnPool;

	Dictionary<int, Transform> indexToLayerObj = new Dictionary<int, Transform>();
	Transform MapObj;
	
	/// <summary>
	/// The spawn pool must be set before InitMap spawns the root object, and the dictionary must be
	/// filled before Level_1 is looked up.
	/// </summary>
	public void MyStart () {
		spawnPool = MarsSingelton<GameManager>.Instance.spawnPool;
		InitData();
		InitMapDictionary();
		InitMap();	
	}

	private void InitData () {
		indexOfGroup = 0;
		indexOfItem = 0;
	}

	private void InitMapDictionary () {
		for(int i=0; i<listMap.Count; i++) {
			// Dictionary.Add throws on a repeated MapType, so each type may appear only once in
			// listMap.
			dictionaryMap.Add(listMap[i].type, listMap[i].map);
		}
	}

	private void InitMap() {
		if(MapObj == null) {
			MapObj = SpawnMap();
		}
		//生成静态地图
		g_map = InitMapInfo(dictionaryMap[MapType.Level_1]);
	}

	/// <summary>
	/// Until this runs, initOriSucceed stays false and MyFixedUpdate does nothing.
	/// </summary>
	public void InitMapOri() {
		for(int i=0; i< g_map.layers.Count; i++) {
			g_map.layers[i].SetUpLayer ();
		}
		initOriSucceed =true;
	}

	private GameMap InitMapInfo(Map map) {
		GameMap _g_map = new GameMap(map);
		if(MapObj == null) {
			MapObj = SpawnMap();
		}
		for(int i=0; i<map.MapLayers.Count; i++) {
			// Layer objects are cached by index and reused by later maps.
			if(!indexToLayerObj.ContainsKey(i)) {
				indexToLayerObj.Add(i,SpawnLayer(i));
			}
			_g_map.layers[i].layerObj = indexToLayerObj[i];
		}
		return _g_map;
	}

	public void MyUpdate () {
		MoveLayers();
		// Z and X append Ori_2 or Level_1, then call TransToNextMap.
		if(Input.GetKeyUp(KeyCode.Z)) {
			g_map.AddMap(dictionaryMap[MapType.Ori_2]);
			g_map.TransToNextMap();
		}
		if(Input.GetKeyUp(KeyCode.X)) {
			g_map.AddMap(dictionaryMap[MapType.Level_1]);
			g_map.TransToNextMap();
		}
	}
	public void MyFixedUpdate () {
		if(initOriSucceed) {
			UpdateLayers();
		}
	}

	private void UpdateLayers () {
		for(int i=0 ; i < g_map.layers.Count; i++) {
			g_map.layers[i].Update();
		}
	}

	private void MoveLayers() {
		for(int i =0; i< g_map.layers.Count; i++) {
			// Moves the layer object, and every piece parented to it, left by speed*deltaTime. At
			// speed 2 and a 0.02 s frame, that is 0.04 units.
			g_map.layers[i].layerObj.position += new Vector3(-(g_map.layers[i].GetSpeed()*Time.deltaTime), 0, 0);
		}
	}

	private Transform SpawnMap() {
		return CTransform.Instantiate(spawnPool, "GameMap", Vector3.zero, Quaternion.identity);
	}

	private Transform SpawnLayer(int index) {
		return CTransform.Instantiate(spawnPool, "GameMapLayer", new Vector3(0,0,layerDistance*index), Quaternion.identity, MapObj);
	}

	private void DespawnLayer() {

	}

	private void SpawnItem() {

	}

	/// <summary>
	/// 获取打算转变的目的地的Map数据
	/// </summary>
	private Map GetMap(MapType type) {
		return dictionaryMap[type];
	}
	/// <summary>
	/// 转换到下一个地图的开始
	/// </summary>
	private void TranstoNextMap(Map _map) {
		if(g_map == null) {
			return;
		}
		// A map is queued only if its layer count matches. It is appended without switching to it.
		if(g_map.layers.Count !=_map.MapLayers.Count) {
			return;
		}
		g_map.AddMap(_map);
	}
	/// <summary>
	/// 交换MapGroup中元素的位置
	/// </summary>
	private void SwapMapGroupElement(List<MapGroup> list, int i, int j) {
		MapGroup mapGroup = list[i];
		list[i] = list[j];
		list[j] = mapGroup;
	}
	/// <summary>
	/// 随机改变列表元素的位置
	/// </summary>
	private void ResetMapGroupList(List<MapGroup> list, int oriIndex, int endIndex) {
		int listCount = list.Count;
		// Each position in oriIndex..endIndex is swapped with a random index in [oriIndex,
		// endIndex); the upper bound is excluded.
		for(int i=oriIndex; i <=endIndex; i++) {
			int randomId = new System.Random().Next(oriIndex, endIndex);
			SwapMapGroupElement(list, i, randomId);
		}
	}
}
