/*
 * Runs the main menu. Start reads the player's save from SSP.txt, applies its language through
 * LanguageReader, and shows the name popup when no save exists. The button methods switch between
 * the Main, Option, Credits and NamePopUp panels. The save methods write a new PlayerTemplate as
 * JSON. ChangeScene loads a scene only when a save is in memory, and passes the nickname and
 * language on through PlayerPrefs.
 */
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    #region InspectorVariables

    public string lang = "en";
    public GameObject Main;
    public GameObject Option;
    public GameObject Credits;
    public GameObject NamePopUp;
    public GameObject SplashImage;
    public TextMeshProUGUI UsernameField;
    public TextMeshProUGUI PlaceholderField;
    public TextMeshProUGUI UsernamePopupField;
    public TMP_Dropdown languageDropdown;
    public LanguageReader lr;
    public List<string> language;

    #endregion InspectorVariables

    #region PrivateVariables

    private BaseEventData langDropDownSelect;

    private PlayerTemplate template;
    private string path;

    #endregion PrivateVariables

    #region Start&Update-Method

    /// <summary>
    /// Function get called at scriptload,
    /// read save json
    /// turn off namepopup
    /// when no save toggle namepopup
    /// </summary>
    private void Start()
    {
        // PUN_Connection reads the nickname from this same file.
        path = Application.persistentDataPath + "/SSP.txt";

        Main.SetActive(true);
        Credits.SetActive(true);
        Option.SetActive(true);
        NamePopUp.SetActive(true);
        SplashImage.SetActive(true);
        lang = "en";

        if (GetSaveGameData() != null)
        {
            NamePopUp.SetActive(false);
            template = GetSaveGameData();

            // This replaces any inspector value of lr with the LanguageReader on this object.
            lr = GetComponent<LanguageReader>();
            // Takes the first two letters of the saved language, lowercased, so "EN-US" gives
            // "en". A language shorter than two characters makes Substring throw.
            lang = template.Language.ToLower().Substring(0, 2);
            lr.language = lang; //Change Language to Matching ones
            lr.load("menu");
        }
        if (GetSaveGameData() == null)
        {
            NamePopUp.SetActive(true);
        }
        // Start always ends on the main panel with credits, options and splash hidden. Only
        // NamePopUp keeps the state set above.
        Main.SetActive(true);
        Credits.SetActive(false);
        Option.SetActive(false);
        SplashImage.SetActive(false);
    }

    private void Update()
    {
        // Escape returns to the main panel only from the options or credits panel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Option.activeSelf)
            {
                ToMenu();
            }
            if (Credits.activeSelf)
            {
                ToMenu();
            }
        }
    }

    #endregion Start&Update-Method

    public void ChangeScene(int index)
    {
        // template is set only when a save exists, so without one the name popup asks first.
        if (template == null)
        {
            NamePopUp.SetActive(true);
            return;
        }
        // LoadScene completes in the next frame, so the PlayerPrefs written after it are already
        // set when the new scene starts.
        SceneManager.LoadScene(index);
        PlayerPrefs.SetString("username", template.Nickname);
        PlayerPrefs.SetString("lang", template.Language.ToLower());
    }

    #region ButtonMethods

    /// <summary>
    /// When a save exists, the username field shows the saved nickname and its placeholder is
    /// hidden.
    /// </summary>
    public void ToOption()
    {
        Main.SetActive(false);
        Option.SetActive(true);
        Credits.SetActive(false);
        NamePopUp.SetActive(false);
        if (GetSaveGameData() != null)
        {
            template = GetSaveGameData();

            PlaceholderField.gameObject.SetActive(false);
            UsernameField.text = template.Nickname;
        }
    }

    public void ToMenu()
    {
        Main.SetActive(true);
        Option.SetActive(false);
        Credits.SetActive(false);
        NamePopUp.SetActive(false);
    }

    public void ToCredits()
    {
        Main.SetActive(false);
        Option.SetActive(false);
        Credits.SetActive(true);
        NamePopUp.SetActive(false);
    }

    #endregion ButtonMethods

    #region Save&Load

    public void SaveGameDataPopup()
    {
        // Two characters, as SaveGameData below: an input's text always ends in a zero-width space.
        if (UsernamePopupField.text.Length > 1)
        {
            template = new PlayerTemplate();
            template.Nickname = UsernamePopupField.text;
            template.Language = "en";

            File.WriteAllText(path, JsonUtility.ToJson(template));
            ToMenu();
        }
    }

    public void SaveGameData()
    {
        if (UsernameField.text.Length > 1)
        {
            template = new PlayerTemplate();
            template.Nickname = UsernameField.text;
            // Every save writes "en" as the language, so the next Start loads the English menu
            // whatever was stored before.
            template.Language = "en";

            File.WriteAllText(path, JsonUtility.ToJson(template));
            ToMenu();
        }
    }

    /// <summary>
    /// Parses the file on every call, and returns null with a toast when the file is missing. Start
    /// calls this up to three times.
    /// </summary>
    public PlayerTemplate GetSaveGameData()
    {
        if (File.Exists(path))
        {
            return JsonUtility.FromJson<PlayerTemplate>(File.ReadAllText(path));
        }
        else
        {
            Toast.makeToast("Keine Files");
            return null;
        }
    }

    #endregion Save&Load
}
