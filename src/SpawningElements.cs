/*
 * On Awake, activates a random number of randomly picked objects from ObjectsToSpawn.
 */
using System;
using UnityEngine;

public class SpawningElements : MonoBehaviour {

	public GameObject[] ObjectsToSpawn;
	public int maximalQuantity;

	void Awake () {
	        // The quantity falls in 0 to maximalQuantity-1, and picks may repeat, so fewer
	        // distinct objects can end up active.
	        int quantity = UnityEngine.Random.Range(0,969696)%maximalQuantity;
			for(int i=0;i<quantity;i++){
				int index = UnityEngine.Random.Range(0,ObjectsToSpawn.Length);
				if(!ObjectsToSpawn[index].active){
					ObjectsToSpawn[index].active = true;	
				}
			}	
	}
	
}
