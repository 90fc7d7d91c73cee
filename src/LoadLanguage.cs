/*
 * Picks the saved language, or "en", and has the LanguageReader on this object apply game-scene
 * texts.
 */
using UnityEngine;

public class LoadLanguage : MonoBehaviour
{
    public LanguageReader languageReader;
    public string lang;
    public bool LanguageLoaded { get; set; }

    void Start()
    {
        lang = PlayerPrefs.GetString("lang");

        // PlayerPrefs.GetString returns an empty string for a missing key, so a first run falls
        // back to "en".
        if (lang == null || lang == "")
        {
            lang = "en";
        }

        languageReader = GetComponent<LanguageReader>();

        languageReader.language = lang;
        languageReader.load("game");
    }
}
