/*
 * Each time it is enabled, the item moves to the player's position.
 */
using UnityEngine;

public class DeliveryItem : MonoBehaviour {

	void OnEnable () 
    {
        transform.position = AppSettings.PlayerObject.transform.position;
    }
}
