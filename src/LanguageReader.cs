/*
 * Loads localized strings from tab-separated text assets and writes them into named TextMeshPro
 * labels. The caller sets language, which must equal a TextAsset name in Files, then calls load
 * with "menu" or "game". load builds lang from the chosen file and passes the target to apply,
 * which fills that screen's labels and raises its Finish flag.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class LanguageReader : MonoBehaviour
{
    [SerializeField]
    public TextAsset[] Files;
    public string language { get; set; }
    public Dictionary<string, string> lang;

    public bool FinishLoadingMenu = false;
    public bool FinishLoadingGame = false;

    /// <summary>
    /// Kept between calls, so a load that finds no matching name reuses the last found file; on the
    /// first call it stays -1 and indexing throws.
    /// </summary>
    int index = -1;

    public void load(string to)
    {
        // Rebuilt on every load, so keys from an earlier language never remain.
        lang = new Dictionary<string, string>();

        // read the file
        for (int i = 0; i < Files.Length; i++)
        {
            if (Files[i].name == language)
            {
                index = i;
                break;
            }
        }

        for (int i = 0; i < Files[index].text.Split('\n').Length; i++)
        {
            string line = Files[index].text.Split('\n')[i];
            // A line "o_save_button\tSave" gives key "o_save_button" and text "Save"; a line
            // without a tab is skipped, further columns are ignored, and a repeated key makes Add
            // throw.
            string[] parts = line.Split('\t');
            if (parts.Length < 2)
            {
                continue;
            }
            string key = parts[0];
            string text = parts[1];
            lang.Add(key, text);
        }

        apply(to);
    }

    public void apply(string to)
    {
        // Any other target sets no labels and no flag; a missing key or label object throws before
        // the flag is set.
        if (to == "menu")
        {
            GameObject.Find("start_button").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = lang["m_start_button"];
            GameObject.Find("options_button").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = lang["m_options_button"];
            GameObject.Find("credits_button").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = lang["m_credits_button"];
            GameObject.Find("o_username_textfield").GetComponent<TextMeshProUGUI>().text = lang["o_username_textfield"];
            GameObject.Find("o_username_inputfield_placeholder").GetComponent<TextMeshProUGUI>().text = lang["o_username_inputfield_placeholder"];
            GameObject.Find("o_save_button").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = lang["o_save_button"];

            FinishLoadingMenu = true;
        }

        if (to == "game")
        {
            GameObject.Find("cp_versus").GetComponent<TextMeshProUGUI>().text = lang["cp_versus"];
            GameObject.Find("s_availablematches").GetComponent<TextMeshProUGUI>().text = lang["s_availablematches"];
            GameObject.Find("c_creatematch_text").GetComponent<TextMeshProUGUI>().text = lang["c_creatematch_text"];
            GameObject.Find("c_matchname").GetComponent<TextMeshProUGUI>().text = lang["c_matchname"];
            GameObject.Find("c_creatematch_button").GetComponent<TextMeshProUGUI>().text = lang["c_creatematch_button"];

            FinishLoadingGame = true;
        }
    }
}
