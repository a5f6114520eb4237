/*
 * When the player enters this 2D trigger, the gate animates closed and a closing sound plays.
 */
using UnityEngine;

public class CloseGateTrigger : MonoBehaviour {

    public Animator gateAnimator;

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player")
        {
            gateAnimator.SetTrigger("CloseStartingGateTrigger");
            SoundManagerScript.GetInstance().PlayGateClose();
        }
    }
}
