/*
 * Each frame, picks up the transform of AppSettings.PlayerObject once it exists; FixedUpdate
 * checks that transform but does nothing further.
 */
using UnityEngine;

public class ZombieStartController : MonoBehaviour 
{
	public Transform player;


	void Start () 
	{
	}

	void Update () 
	{
		if (player == null && AppSettings.PlayerObject != null)
		{
			player = AppSettings.PlayerObject.transform;
		}
	}

	void FixedUpdate ()
	{
		if (!player)
		{
			return;
		}
		if (player.gameObject.activeInHierarchy)
		{
		}
	}
}
