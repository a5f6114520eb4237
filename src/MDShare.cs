using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Saves a screenshot as a PNG and shares it through an Android chooser, either with a score
/// message or with the name of an unlocked character.
/// </summary>
public class MDShare : MonoBehaviour
{
    private string streamingImg = string.Empty;
    private string destination;
    private string subjectTitle = "Must Deliver";
    private string textForSharing = "Must Deliver";

    private int score;
    private byte[] imgBytes;
    private uint imgLength;
    private bool isProcessing;
    private ActivityView.UIActivityType[] excludedActivities;
    private string[] names;
    public static int rewardID;

    void Start()
    {
        // The order matters, because rewardID is used directly as an index into this array; any
        // value outside 0 to 40 throws when the unlock is shared.
        names = new string[] { "SURVIVOR", "MOSHI MOSHI", "BRAVE AMAZON", "THE COMMANDO", "THE CHAMP", "THE OUTLAW", "CPG-21A", "TOUCHDOWN HERO", "JACK WU", "80'S THUG", "MAIL MAN", "MC NAIL", "SPACE DWELLER", "ADVENTURE GIRL", "DR TOMB", "SUPER HERO", "DRIVER", "HAKA FAKA", "GHOST WARRIOR", "MR FURY", "JOGGING LARRY", "HUNTER", "SMILEY", "RIGHTEOUS MAN", "MR SAFETY OFF", "ANONYMOUS", "BLACKBEARD", "GOLDIE ROCKS", "PARASITE", "CANADIAN RANGER", "THE RANGER", "FRANK", "DRIBBLER", "WARRIOR PRINCESS", "CHIEF", "NIGHT THIEF", "MOBSTER", "THE BATTER", "ALICE", "SAMURAI", "BALLER"};
    }

    public void ShareActivityView()
    {
        Debug.Log("Starting share intent android button");
        // Waits 0.1 s before capturing, giving the UI time to update after the button press before
        // the screen is read.
        Invoke("ShareActivityView2", 0.1f);
    }

    void ShareActivityView2()
    {
        Debug.Log("INVOKED share intent android button");
        StartCoroutine(ShareScreenshot());
    }


    /// <summary>
    /// Coroutine that must run from a MonoBehaviour, since it yields until the end of the frame.
    /// </summary>
    public IEnumerator ShareScreenshot()
    {
        isProcessing = true;

        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // create the texture
        var screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // ReadPixels is only valid once the frame has finished rendering, which is why the yield
        // above has to come first.
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();


        // The PNG is always written to persistent storage, even in the editor, where no share is
        // attempted afterwards.
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        //1. create file
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        // The file name has one-second resolution, so two shares within the same second write to
        // the same file.
        File.WriteAllBytes(destination, dataToSave);


        //2. Android

        if (!Application.isEditor)
        {
            Debug.Log("IS NOT EDITOR share intent android button");

            // The score is read when the capture runs, not when the button was pressed.
            score = (int)GameStats.CurrentScore;

            // get the classes that need to be called
            var intentClass = new AndroidJavaClass("android.content.Intent");
            var intentObject = new AndroidJavaObject("android.content.Intent");

            // call the setAction method on the Intent object created
            // this tells the type of intent that will be fired
            intentObject.Call<AndroidJavaObject>("setAction",
                intentClass.GetStatic<string>("ACTION_SEND"));

            // creata an object of the URI Class
            var uriClass = new AndroidJavaClass("android.net.Uri");
            var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            // call the putExtra method
            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_STREAM"),
                uriObject);

            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_TEXT"),
                "I delivered " + score + " antidotes in Must Deliver! Try to beat that! http://games.example/share");


            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_SUBJECT"),
                "Must Deliver");

            // set the type of file to be shared
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            // get the current activity so we can start the
            // intent from the Activity
            var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // UnityPlayer.currentActivity is the running Unity activity, and the chooser has to be
            // started from it.
            var currentActivity =
                unity.GetStatic<AndroidJavaObject>("currentActivity");

            // use the createChooser method of the Intent class            
            var jChooser =
                intentClass.CallStatic<AndroidJavaObject>("createChooser",
                    intentObject, "SHARE IT!");

            // call the startActivity method
            currentActivity.Call("startActivity", jChooser);

            Debug.Log("CORUTINE FINISH share intent android button");
        }

        //finish
        isProcessing = false;
    }





    //CLAW
    public void ShareActivityViewClaw()
    {
        Debug.Log("Starting share intent android button");
        Invoke("ShareActivityView2Claw", 0.1f);
    }


    /// <summary>
    /// Unlike ShareActivityView2, this does not log when it fires.
    /// </summary>
    void ShareActivityView2Claw()
    {
        StartCoroutine(ShareScreenshotClaw());
    }


    /// <summary>
    /// Same flow as ShareScreenshot, except the text names the unlocked character chosen by the
    /// static rewardID.
    /// </summary>
    public IEnumerator ShareScreenshotClaw()
    {
        isProcessing = true;

        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // create the texture
        var screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();


        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        //1. create file
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);


        //2. Android

        if (!Application.isEditor)
        {
            Debug.Log("IS NOT EDITOR share intent android button");

            score = (int)GameStats.CurrentScore;

            // rewardID has to be set before sharing, because its value is only read at this point.
            textForSharing = "Check it out! I just got " + names[rewardID] 
                + " in Must Deliver! http://games.example/share ";

            // get the classes that need to be called
            var intentClass = new AndroidJavaClass("android.content.Intent");
            var intentObject = new AndroidJavaObject("android.content.Intent");

            // call the setAction method on the Intent object created
            // this tells the type of intent that will be fired
            intentObject.Call<AndroidJavaObject>("setAction",
                intentClass.GetStatic<string>("ACTION_SEND"));

            // creata an object of the URI Class
            var uriClass = new AndroidJavaClass("android.net.Uri");
            var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);

            // call the putExtra method
            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_STREAM"),
                uriObject);

            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_TEXT"),
                textForSharing);


            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_SUBJECT"),
                "Must Deliver");

            // set the type of file to be shared
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            // get the current activity so we can start the
            // intent from the Activity
            var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity =
                unity.GetStatic<AndroidJavaObject>("currentActivity");

            // use the createChooser method of the Intent class            
            var jChooser =
                intentClass.CallStatic<AndroidJavaObject>("createChooser",
                    intentObject, "SHARE IT!");

            // call the startActivity method
            currentActivity.Call("startActivity", jChooser);

            Debug.Log("CORUTINE FINISH share intent android button");
        }

        //finish
        isProcessing = false;
    }
}
