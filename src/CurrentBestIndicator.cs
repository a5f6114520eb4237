/*
 * Places this marker beside the stored best entry when it starts.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CurrentBestIndicator : MonoBehaviour {

    const float bgSize = 103.672f;
    int currentBest = 0;

    // Use this for initialization
    void Start () {
        currentBest = ObscuredPrefs.GetInt("best");
        // A best of 3 gives 2 * 103.672 + 52 = 259.344.
        float yPos = (currentBest - 1) * bgSize + 52;
        transform.localPosition = new Vector3(4.5f, yPos, 0);
    }
	
}
