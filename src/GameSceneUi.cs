/*
 * Switches the game scene's UI between a menu layout and an in-match layout by toggling
 * UIElements: entries 0 and 1 form the menu, and the rest plus LeaveMatchCross form the match
 * view. Start shows the match view and MatchErstellenButton. Update switches to the menu once
 * LanguageReader reports that the game texts are applied. LeaveGame stops the network client,
 * restores the menu and closes the match through MatchHandler if one was found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking.Match;
using UnityEngine.Networking;

public class GameSceneUi : MonoBehaviour
{
    public NetworkManager manager;

    public GameObject MatchErstellenButton;

    MatchHandler MatchHandler;

    bool MenuSetUp = false;

    [Header("UI")]
    public GameObject[] UIElements;
    public GameObject LeaveMatchCross;
    void Start()
    {
        MatchErstellenButton.SetActive(true);
        Init();
        MatchHandler = FindObjectOfType<MatchHandler>();
    }

    public void LeaveGame()
    {
        manager.StopClient();
        LeaveMatch();
        if(MatchHandler != null)
        {
            MatchHandler.CloseMatch();
        }
    }

    void Update()
    {
        if (manager == null)
        {
            manager = FindObjectOfType<NetworkManager>();
        }
        // The menu switch waits for the game texts, since GameObject.Find, which
        // LanguageReader.apply uses, only finds active objects; MenuSetUp makes it run once.
        if (FindObjectOfType<LanguageReader>().FinishLoadingGame && !MenuSetUp)
        {
            LeaveMatch();
            MenuSetUp = true;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Zurueck");
            SceneManager.LoadScene(0, LoadSceneMode.Single);
        }
    }

    public void Init()
    {
        // Entries 0 and 1 stay as they are here; only the match view is shown.
        for (int i = 2; i < UIElements.Length; i++)
        {
            UIElements[i].SetActive(true);
        }
        LeaveMatchCross.SetActive(true);
    }

    public void LeaveMatch()
    {
        if (UIElements.Length > 0)
        {
            // With four elements, 0 and 1 become visible while 2 and 3 are hidden.
            UIElements[0].SetActive(true);
            UIElements[1].SetActive(true);
            for (int i = 2; i < UIElements.Length; i++)
            {
                UIElements[i].SetActive(false);
            }
            LeaveMatchCross.SetActive(false);
        }
    }

    public void StartMatch()
    {
        if (UIElements.Length > 0)
        {
            UIElements[0].SetActive(false);
            UIElements[1].SetActive(false);
            for (int i = 2; i < UIElements.Length; i++)
            {
                UIElements[i].SetActive(true);
            }
            LeaveMatchCross.SetActive(true);
        }
    }
}
