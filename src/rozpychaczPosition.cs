/*
 * Pins this object to its parent's origin by zeroing its local position every frame.
 */
using UnityEngine;

public class rozpychaczPosition : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
		gameObject.transform.localPosition = Vector3.zero;
	}
}
