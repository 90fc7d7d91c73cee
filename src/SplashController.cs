/*
 * Shows a splash image for two seconds, then makes it and its first child transparent and signs in
 * to Google Play Games once. The splash object is destroyed whether sign-in succeeds or fails.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{
    private float Interval;
    private float Timer;

    /// <summary>
    /// Set before Login runs, so Update never starts a second sign-in.
    /// </summary>
    private bool readyToLogin;

    private void Start()
    {
        Interval = 2f;
    }

    private void Update()
    {
        if (!readyToLogin)
        {
            if (Timer >= Interval)
            {
                // Color is a struct, so each copy is set back on its Image.
                var color = GetComponent<Image>().color;
                color.a = 0f;
                GetComponent<Image>().color = color;
                color = transform.GetChild(0).GetComponent<Image>().color;
                color.a = 0f;
                transform.GetChild(0).GetComponent<Image>().color = color;
                readyToLogin = true;
                Login();
            }
            else
            {
                Timer += Time.deltaTime;
            }
        }
    }

    private void Login()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("You've successfully logged in");
                // Progress 100 marks the achievement complete. The callback ignores the result.
                Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, (bool b) => { });
                Destroy(transform.gameObject);
            }
            else
            {
                Debug.Log("Login failed for some reason");
                // The game goes on without Play Games, so the splash goes too.
                Destroy(transform.gameObject);
            }
        });
    }
}
