/*
 * Plays queued coin effects. Other code raises the static Boing count, and Update uses it up at
 * one boing per 0.1 seconds. Each boing plays a pitched sound if the 'sound' setting is on,
 * activates a pooled child and triggers the coin animator 0.1 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class BoingCoins : MonoBehaviour {

	/// <summary>
	/// Number of pending boings, capped at 10 in Update.
	/// </summary>
	public static int Boing;

	public Animator coinAnimator;
	public AudioClip coinOneShot;

	private List<GameObject> pooledObjects; 

	private float boingTimer;
	private float boingFrequency = 0.1f;

	/// <summary>
	/// Expects at least 11 children; the first 11 become the pool and start inactive.
	/// </summary>
	void Start () {
		pooledObjects = new List<GameObject>(11);
		for(int i = 0; i < 11; i++) {
			GameObject obj = transform.GetChild(i).gameObject;
			obj.SetActive(false);
			pooledObjects.Add(obj);
		}
	}

	public GameObject GetPooledObject() {
		for(int i = 0; i < pooledObjects.Count; i ++) {
			if(!pooledObjects[i].activeInHierarchy) {
				return pooledObjects[i];
			}
		}
		return null;
	}

	void Update() {
		boingTimer += Time.deltaTime;
		if(Boing > 10) {
			Boing = 10;
		}
		if(boingTimer >= boingFrequency && Boing > 0) {
			boingTimer = 0f;
			BoingOnce();
		}
	}

	private void BoingOnce() {
		// Pitch falls as more boings are queued: Boing 3 gives 1.2, Boing 1 gives 1.4, and Boing
		// 10 gives 0.5, which is clamped up to 1.
		float pitch = Mathf.Clamp(1.5f - 0.1f*Boing, 1f, 1.5f);
		audio.pitch = pitch;
		if(ObscuredPrefs.GetBool("sound")) {
			audio.Play();
		}
		Invoke("Bump", 0.1f);
		GetPooledObject().SetActive(true);
		Boing --;
	}

	private void Bump() {
		coinAnimator.SetTrigger("Add");
	}
}
