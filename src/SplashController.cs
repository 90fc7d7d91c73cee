using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

/// <summary>
/// Waits 2 seconds on the splash, then signs in to Google Play Games.
/// </summary>
public class SplashController : MonoBehaviour
{
    private float Interval;
    private float Timer;

    private bool readyToLogin;

    private void Start()
    {
        Interval = 2f;
    }

    private void Update()
    {
        if (!readyToLogin)
        {
            if (Timer >= 2f)
            {
                // Color is a struct, so setting alpha on these copies does not change either
                // Image.
                var color = GetComponent<Image>().color;
                color.a = 0f;
                color = transform.GetChild(0).GetComponent<Image>().color;
                color.a = 0f;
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
                Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", 100, (bool b) => { });
                // The splash is removed only when sign-in succeeds; after a failure it stays and
                // readyToLogin blocks any retry.
                Destroy(transform.gameObject);
            }
            else
            {
                Debug.Log("Login failed for some reason");
            }
        });
    }
}
