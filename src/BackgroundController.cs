/*
 * Builds the level's background upward from inactive segment templates. Awake draws a shuffled
 * order once into AppSettings, spawns the first copy and makes it current. Each later
 * SpawnBackground call adds a copy one segment height higher. ChangeCurrent moves the current copy
 * forward and switches the weather sound.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stacks the level's background segments upward, one segment height apart, in an order fixed
/// once in AppSettings.backgroundOrder so that it lasts across restarts.
/// </summary>
public class BackgroundController : MonoBehaviour {

	public GameObject[] segments;
	public GameObject currentSegment;

	const float segmentHeight = 103.672f;
	List<GameObject> spawned = new List<GameObject>();
	int current;

	void Awake() {
		// Each pick removes its index from left, so the order is a permutation of 0..n-1; once
		// set, it is reused.
		if(AppSettings.backgroundOrder == null) {
			List<int> left = new List<int>();
			for(int i = 0; i < segments.Length; i++) {
				left.Add(i);
			}
			AppSettings.backgroundOrder = new int[segments.Length];
			for(int i = 0; i < segments.Length; i++) {
				int pick = Random.Range(0, left.Count);
				AppSettings.backgroundOrder[i] = left[pick];
				left.RemoveAt(pick);
			}
		}
		SpawnBackground();
		currentSegment = spawned[0];
	}

	public void SpawnBackground() {
		int index = spawned.Count;
		// For example, with three segments, index 4 uses backgroundOrder[1] and is placed at y 4 ×
		// 103.672 = 414.688.
		GameObject segment = (GameObject)Instantiate(segments[AppSettings.backgroundOrder[index % segments.Length]]);
		segment.transform.position = transform.position + new Vector3(0, index * segmentHeight, 0);
		segment.SetActive(true);
		spawned.Add(segment);
	}

	public void ChangeCurrent() {
		// current never passes the last spawned copy, but the weather sound changes either way.
		if(current + 1 < spawned.Count) {
			current++;
			currentSegment = spawned[current];
		}
		SoundManagerScript.GetInstance().ChangeWeatherSound();
	}
}
