/*
 * On Awake, initializes MATBinding, marks the user as existing when the stored firstLaunchEver
 * flag is true, then calls MeasureSession.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MATScript : MonoBehaviour {
    void Awake () {
		MATBinding.Init("YOUR_ADVERTISER_ID", "YOUR_CONVERSION_KEY");
		bool existingUser = ObscuredPrefs.GetBool("firstLaunchEver");
		if (existingUser)
		{
			MATBinding.SetExistingUser(true);
		}
		MATBinding.MeasureSession();
	}
}
