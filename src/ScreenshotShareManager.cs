/*
 * Captures the screen into a texture, shows it as a thumbnail and shares it on Android with a
 * level-solved message. makeScreenshot, run as a coroutine, must finish before createThumbnail or
 * shareScreenshotAndroid, because both read the screenTexture it fills. The static isProcessing
 * flag is true while a capture or share is under way.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotShareManager : MonoBehaviour {

    public static bool isProcessing;
    public RawImage imageShare;
    public static ScreenshotShareManager instance = null;

    private string message;
    private Texture2D screenTexture;
   

    // Use this for initialization
    private void Awake () {
        if (instance == null)
        {
            instance = this;
        }
	}

    // Use this for initialization
    private void Start()
    {
        // Built once in Start, so it names the level that was current when this object started.
        message = "Level "+(PlayerPrefs.GetInt("CurrentLevel") + 1)+" solved!! Make up your mind and try #DotMeOut! Download: https://play.google.com/store/apps/details?id=com.DorriVik.DotMeOut";
    }
 

    public IEnumerator makeScreenshot()
    {
        isProcessing = true;
        // ReadPixels has to run after the frame is rendered, so the capture waits for end of
        // frame.
        yield return new WaitForEndOfFrame();

        // Create a texture the size of the screen, RGB24 format
        screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);

        // Copies the whole screen into the texture from the bottom-left corner; Apply uploads the
        // pixels so the texture can be displayed.
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        Debug.Log("zrobiono screena");

        isProcessing = false;
    }

    public void createThumbnail()
    {
        // Does nothing until a capture exists.
        if (screenTexture != null)
        {
            imageShare.texture = screenTexture;
            Debug.Log("ustawiono ikonke");
        }


    }
  

    public void shareScreenshotAndroid()
    {
        isProcessing = true;


        //Convert and save
        byte[] bytes = screenTexture.EncodeToPNG();
        // The file is named by the current time to the second, so two shares within the same
        // second write to the same file.
        string filePath = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");

        //Write to file
        File.WriteAllBytes(filePath, bytes);
        //Share file                        
        if (Application.isEditor == false)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filePath);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);


            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.Empty + message);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");
            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");


            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }

        isProcessing = false;
        Debug.Log("share");
    }
}
