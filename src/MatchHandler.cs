/*
 * Runs online play through Unity's UNET matchmaker. CreateMatch checks the name and requests a
 * two-player match. RefreshList builds one join button per listed match, and each button calls
 * JoinMatch. The success callbacks store the MatchInfo in currentMatch, start this NetworkManager
 * as host or client, and open the game UI through MatchStarted. CloseMatch later destroys the
 * stored match. CreateMatch and RefreshList start the matchmaker before they make any matchmaker
 * call.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;

public class MatchHandler : MonoBehaviour
{
    [Header("Network")]
    public NetworkManager manager;

    [Space(5)]
    [Header("UI")]
    public Transform ContentContainer;

    public GameObject ButtonPrefab;
    [HideInInspector]
    public List<Transform> Buttons;

    [Space(1)]
    public TextMeshProUGUI MatchName;

    [Space(1)]
    public TextMeshProUGUI MatchPasswort;

    [Header("UI-Buttons")]
    public GameObject LeaveMatch;

    /// <summary>
    /// The match created or joined here, which CloseMatch destroys; null before either.
    /// </summary>
    private MatchInfo currentMatch;

    /// <summary>
    /// If no match was created or joined, currentMatch is null, reading networkId throws, and the
    /// failure toast shows. The success toast shows once the request is sent, before OnMatchDestroy
    /// replies.
    /// </summary>
    public void CloseMatch()
    {
        try
        {
            manager.matchMaker.DestroyMatch(currentMatch.networkId, 0, OnMatchDestroy);
            Toast.makeToast("Match erfolgreich beendet!");
        }
        catch (Exception)
        {
            Toast.makeToast("Match konnte nicht zerstört werden!");
        }
    }

    public void OnMatchDestroy(bool success, string extendedInfo)
    {
    }

    public void CreateMatch()
    {
        // The name needs at least five characters and none of the listed punctuation marks. For
        // example, "Arena1" passes, "Ar.ena" fails on the dot and "Bob" fails on length.
        if (MatchName.text.Length > 4 && !ContainsArray(MatchName.text, new string[] { "!", "\"", "§", "$", "%", "&", "/", "(", ")", "=", "?", "`", "´", "²", "³", "{", "[", "]", "}", "\\", "@", "#", "+", "~", "*", "'", "-", ",", ";", ".", ":" }))
        {
            try
            {
                manager.StartMatchMaker();
                Toast.makeToast("Match " + MatchName.text + " erstellen...");
                // The match has size 2, is advertised, has no password and has empty client
                // addresses, with Elo 0 and request domain 0. OnCreateMatch receives the reply.
                manager.matchMaker.CreateMatch(
                    MatchName.text,
                    2,
                    true,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    0,
                    0,
                    OnCreateMatch);
            }
            catch (Exception)
            {
                Toast.makeToast("Matchmaker cant be started.");
            }
        }
        else
        {
            Toast.makeToast("The match must contain at least 5 characters(a-z,A-Z,0-9)");
        }
    }

    private void OnCreateMatch(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        if (!success)
        {
            Toast.makeToast("Could not create the match.");
            return;
        }
        // CloseMatch reads this later to destroy the match.
        currentMatch = matchInfo;
        manager.StartHost(matchInfo);
        MatchStarted();
        print("Match " + MatchName.text + " was created!");
    }

    private void OnMatchList(
           bool success,
           string extendedInfo,
           List<MatchInfoSnapshot> matches)
    {
        if (success)
        {
            if (matches.Count != 0)
            {
                foreach (MatchInfoSnapshot match in matches)
                {
                    Transform button = Instantiate(ButtonPrefab, ContentContainer).transform;
                    button.GetChild(0).GetComponent<TextMeshProUGUI>().text = match.name;
                    // Each foreach pass has its own match variable, so every button joins the
                    // match it is labeled with.
                    button.GetComponent<Button>().onClick.AddListener(() => JoinMatch(match));
                    Buttons.Add(button);
                }
            }
            else
            {
                Toast.makeToast("There were no matches found.");
                Debug.Log("There were no matches found.");
            }
        }
        else
        {
            Toast.makeToast("MatchMaker currently not available! (Try again later)");
            Debug.LogError("MatchMaker currently not available! (Try again later)");
        }
    }

    private void JoinMatch(MatchInfoSnapshot match)
    {
        print("Match " + match.name + " joined");
        manager.matchMaker.JoinMatch(match.networkId, string.Empty, string.Empty, string.Empty, 0, 0, OnJoinMatch);
    }

    private void OnJoinMatch(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        if (success)
        {
            currentMatch = matchInfo;
            MatchStarted();
            manager.StartClient(matchInfo);
        }
        else
        {
            Toast.makeToast("Could not join the match.");
            Debug.LogError("Could not join the match.");
        }
    }

    public void RefreshList()
    {
        try
        {
            // A throw from StartMatchMaker is caught here, so the old buttons are still cleared
            // and a new listing is still requested.
            manager.StartMatchMaker();
        }
        catch (Exception)
        {
            print("Matchmaking already enabled!");
        }

        foreach (Transform button in Buttons)
        {
            Destroy(button.gameObject);
        }
        Buttons.Clear();
        // Requests page 0 with up to 10 matches, no name filter and private matches included.
        manager.matchMaker.ListMatches(0, 10, string.Empty, false, 0, 0, OnMatchList);
    }

    /// <summary>
    /// Returns true once any string in s occurs in value. An empty value skips the loop and returns
    /// false.
    /// </summary>
    private bool ContainsArray(string value, string[] s)
    {
        for (int i = 0; i < value.Length; i++)
        {
            for (int j = 0; j < s.Length; j++)
            {
                if (value.Contains(s[j]))
                {
                    return true;
                }
            }
        }

        return false;
    }

    #region Sonstiges

    /// <summary>
    /// OnCreateMatch calls this on the host path and OnJoinMatch on the client path.
    /// </summary>
    private void MatchStarted()
    {
        // Needs a GameSceneUi in the scene, or this throws.
        FindObjectOfType<GameSceneUi>().StartMatch();
        LeaveMatch.SetActive(true);
    }

    #endregion Sonstiges
}
