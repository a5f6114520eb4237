/*
 * Makes the sprite flash on and off while blinking is true, by turning its SpriteRenderer off and
 * on every blinkingSpeed seconds. Start picks the sorting orders for the sprite and its "shadow"
 * child based on AppSettings.IsLevelRestarted, and also turns off the Animator after a restart.
 * Calling disableBlinking lets the next Update show the sprite again.
 */
using UnityEngine;

public class Invincibility : MonoBehaviour
{
    public bool blinking;

    float blinkingSpeed = 0.15f;

    float tempTimer;
    float blinkingDelayTimer;
    float alfa;

    bool on = true;
    bool isIncreasing;

    SpriteRenderer spriteRenderer;

    void Start()
    {

        // On a restarted level the Animator is turned off.
        if (AppSettings.IsLevelRestarted) {

            gameObject.GetComponent<Animator> ().enabled = false;

        }

        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        if (AppSettings.IsLevelRestarted) {
		
            // Whether the level was restarted or not, the shadow is sorted below the sprite: 0
            // under 2 here, and 4 under 5 below.
            gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 2;
            gameObject.transform.FindChild ("shadow").GetComponent<SpriteRenderer> ().sortingOrder = 0;
        } else {
		
            gameObject.GetComponent<SpriteRenderer> ().sortingOrder = 5;
            gameObject.transform.FindChild ("shadow").GetComponent<SpriteRenderer> ().sortingOrder = 4;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //if blinking is enabled
        if (blinking)
        {
            // The timer adds up frame time and goes back to zero on each toggle.
            tempTimer += Time.deltaTime;
            //if player is visible
            if (on) { alfa = 1; } else { alfa = 0; };


            // alfa was already set from the old state, so a toggle shows on the next frame. At 30
            // fps, about 0.033 s per frame, the timer passes 0.15 after 5 frames, giving roughly
            // 0.17 s visible and 0.17 s hidden.
            if ( on && tempTimer > blinkingSpeed) {
                on = false;
                tempTimer = 0;
            }

            else if ( !on && 1.0f * tempTimer > blinkingSpeed) {

                on = true;
                tempTimer = 0;
            }
        }
        else { alfa = 1; }
        //if player should be invisible
        if (alfa == 0) { spriteRenderer.enabled = false; } else { spriteRenderer.enabled = true; };
    }

    public void disableBlinking()
    {
        // With blinking off, Update's else branch sets alfa to 1. This turns the renderer back on
        // even if it was hidden in the middle of a blink.
        blinking = false;
    }

    void OnTriggerExit2D(Collider2D other)
    {

    }
}
