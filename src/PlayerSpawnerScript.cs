using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Holds one player object per character and keeps the chosen one in the scene, at this object's
/// place the first time and at the old player's place after that.
/// </summary>
public class PlayerSpawnerScript : MonoBehaviour {

	public GameObject[] players;

	void Awake() {
		Spawn(ObscuredPrefs.GetInt("currentSkin"), transform.position);
	}

	/// <summary>
	/// Does not save the choice; SkinToMenu and SetPlayerToReward do.
	/// </summary>
	public void SelectSkin(int id) {
		Vector3 position = AppSettings.PlayerObject.transform.position;
		Destroy(AppSettings.PlayerObject);
		Spawn(id, position);
	}

	void Spawn(int id, Vector3 position) {
		GameObject player = (GameObject)Instantiate(players[id]);
		player.transform.position = position;
		player.SetActive(true);

		AppSettings.PlayerObject = player;
		AppSettings.playerController = player.GetComponent<PlayerControllerScript>();
		AppSettings.ActualPlayerSkin = id;
	}
}
