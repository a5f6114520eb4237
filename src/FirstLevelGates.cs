using UnityEngine;

public class FirstLevelGates : MonoBehaviour {

    public GameObject firstLevelGates;
    private bool isGameStarted = false;

    // Use this for initialization
    void Start () {
        firstLevelGates.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (AppSettings.IsGameStarted && !isGameStarted)
        {
            // Setting the flag first schedules the gate activation only once per run.
            isGameStarted = true;
            // The gates stay hidden until five seconds after play starts.
            Invoke("ActivateGates", 5f);
        }
    }

    void ActivateGates()
    {
        firstLevelGates.SetActive(true);
    }
}
