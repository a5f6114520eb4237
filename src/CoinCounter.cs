using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinCounter : MonoBehaviour {

    Text coinCount;
    int lastCount = 0;
    int currentCount = 0;

    // Use this for initialization
    void Start () {
        coinCount = GetComponent<Text>();
    }
	
    // Update is called once per frame
    void Update() {
        // Read every frame so coin changes saved elsewhere show up without any notification.
        currentCount = ObscuredPrefs.GetInt("coins");
        coinCount.text = "" + currentCount;

        lastCount = currentCount;
    }

    void Bump()
    {
    }
}
