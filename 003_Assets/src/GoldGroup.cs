/*
 * Holds the spawn points that GoldSpawnManager fires together as one group; Add and Remove edit
 * that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldGroup : MarsBehaviour {

	public Transform GoldPoint;
	public List<GoldSpawnPoint> goldPoints = new List<GoldSpawnPoint>();
	
	public void Add(GoldSpawnPoint point){
		goldPoints.Add(point);
	}
	
	public void Remove(GoldSpawnPoint point){
		goldPoints.Remove(point);
	}
}
