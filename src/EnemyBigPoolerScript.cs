/*
 * Start fills a list with pooledAmount inactive copies of each of three pooledTypes prefabs, in
 * consecutive blocks; GetPooledObject hands out inactive ones.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyBigPoolerScript : MonoBehaviour {

	public static EnemyBigPoolerScript current;
	public GameObject[] pooledTypes;
	public int color;
	public int skin;
	public int pooledAmount = 20;     
	
	
	List<GameObject> pooledObjects;
	GameObject pooledObject;
	
	void Awake () {
		current = this;
	}
	
	void Start () {
		pooledObjects = new List<GameObject>(pooledAmount*3);
		for(int k = 0; k<3 ; k++){
			for(int i = 0; i < pooledAmount; i++){
				GameObject obj = (GameObject) Instantiate(pooledTypes[k]);
				obj.SetActive(false);
				pooledObjects.Add(obj);
			}
		}
	}
	public GameObject GetPooledObject(int color){
		// Integer Random.Range excludes the upper bound, so color 0 picks block 0, 1 or 2;
		// scanning runs on into later blocks, giving null if none are free.
		color = UnityEngine.Random.Range (color, color + 3);
		for(int i = color*pooledAmount ; i < pooledObjects.Count ; i++){
			if(!pooledObjects[i].activeInHierarchy){
				return pooledObjects[i];
			}
		}
		return null;
	}
	
	
}
