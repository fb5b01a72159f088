/*
 * Picks one gold group at random on each enable. The first frame this object's x is at or below
 * 18, it tells every spawn point in that group to spawn its gold, once per enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldSpawnManager : MonoBehaviour {

	private Transform myTransform;
	
	private int m_indexOfGroup;
	private bool m_isSpawn;
	
	public Transform m_GoldGroup;
	public List<GoldGroup> goldGroups = new List<GoldGroup>();

	// Use this for initialization
	void OnEnable () {
		myTransform = transform;
		// Integer Random.Range excludes its top, so the index lies in [0, Count). goldGroups must
		// not be empty by the time x reaches 18, since index 0 is then read.
		m_indexOfGroup = Random.Range(0,goldGroups.Count);
		m_isSpawn = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(myTransform.position.x <= 18 && !m_isSpawn){
			DrawAllPoints(m_indexOfGroup);
		}
	}
	void DrawAllPoints(int index){
		for(int a=0;a<goldGroups[index].goldPoints.Count;a++){
			goldGroups[index].goldPoints[a].SpawnAction();	
		}
		m_isSpawn = true;
	}
	
	public void Add(GoldGroup _goldgroup){
		goldGroups.Add(_goldgroup);
	}
	
	public void Remove(GoldGroup _goldgroup){
		goldGroups.Remove(_goldgroup);
	}
}
