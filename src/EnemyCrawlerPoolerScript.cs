/*
 * Start builds three consecutive blocks of pooledAmount inactive copies, one block per pooledTypes
 * prefab; GetPooledObject returns an inactive object from them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyCrawlerPoolerScript : MonoBehaviour {

	public static EnemyCrawlerPoolerScript current;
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
		// The upper bound is exclusive for ints, so color 0 chooses block 0, 1 or 2; the loop
		// continues through later blocks and returns null when every object is active.
		color = UnityEngine.Random.Range (color, color + 3);
		for(int i = color*pooledAmount ; i < pooledObjects.Count ; i++){
			if(!pooledObjects[i].activeInHierarchy){
				return pooledObjects[i];
			}
		}
		return null;
	}
	
	
}
