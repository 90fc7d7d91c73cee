/*
 * Runs the game-creation lobby with Photon PUN. It connects with the project settings, joins the
 * default lobby once the master server answers, and turns each room list update into one join
 * button per occupied room. Creating and joining write GameName, GameMode and Mode to PlayerPrefs
 * and load the scene named after the mode code, where PUN_Connection picks them up. Room names
 * carry the mode as a prefix, as in "RPS:MyGame", and a joiner reads the mode from that prefix.
 */
using Photon.Pun;
using Photon.Realtime;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PUN_PrepareConnection : MonoBehaviourPunCallbacks
{
    #region Inspector

    public TMP_Dropdown Dropdown;

    #endregion Inspector

    #region PrivateVars

    private string GameName;

    public Dictionary<string, RoomInfo> AvailableRooms;
    public Transform ContentContainer;
    public Transform ButtonPrefab;

    #endregion PrivateVars

    #region Connection

    private void Start()
    {
        AvailableRooms = new Dictionary<string, RoomInfo>();
        PhotonNetwork.ConnectUsingSettings();
    }

    public override void OnConnectedToMaster()
    {
        Toast.makeToast("ConnectedToMaster");
        PhotonNetwork.JoinLobby(TypedLobby.Default);
    }

    public override void OnJoinedLobby()
    {
        Toast.makeToast("JoinedLobby");
    }

    #endregion Connection

    #region Update

    private void Update()
    {
        if (PhotonNetwork.IsConnectedAndReady)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Toast.makeToast("Active rooms:" + PhotonNetwork.CountOfRooms);
            }
        }
    }

    #endregion Update

    #region RoomHandling

    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        print("Update");
        // Removes as many children of ContentContainer as rooms were kept last time, so the
        // container must hold only those buttons.
        for (int i = 0; i < AvailableRooms.Count; i++)
        {
            Destroy(ContentContainer.GetChild(i).gameObject);
        }
        // The update holds only the rooms that changed, so the saved rooms it leaves out stay.
        foreach (RoomInfo info in roomList)
        {
            AvailableRooms[info.Name] = info;
        }
        List<RoomInfo> rooms = new List<RoomInfo>(AvailableRooms.Values);
        // The list is rebuilt from scratch, so rooms now showing zero players drop out and get no
        // button.
        AvailableRooms.Clear();
        foreach (RoomInfo info in rooms)
        {
            if (info.PlayerCount > 0)
            {
                AvailableRooms.Add(info.Name, info);
                Transform t = Instantiate(ButtonPrefab, Vector3.zero, Quaternion.identity, ContentContainer);
                // For example, "RPS:MyGame - 1/2".
                t.GetChild(0).GetComponent<TextMeshProUGUI>().text = info.Name + " - " + info.PlayerCount + "/" + info.MaxPlayers;

                // Each foreach pass has its own info variable, so every button joins its own room.
                t.GetComponent<Button>().onClick.AddListener(() => Join(info));
            }
        }
    }

    private void Join(RoomInfo Info)
    {
        JoinRoom(Info);
    }

    public void CreateRoom()
    {
        GameName = GameObject.Find("txt_GameName").GetComponent<TextMeshProUGUI>().text;
        // The option text must hold the mode code in parentheses. For example, "Rock Paper
        // Scissors (rps)" uppercases and splits into "ROCK PAPER SCISSORS ", "RPS" and "", so
        // valArr[1] is "RPS". Without parentheses, valArr has one entry and valArr[1] throws.
        string val = Dropdown.options[Dropdown.value].text.ToUpper();
        string[] valArr = val.Split('(', ')');

        // The prefs are written before the switch, so an unknown mode still leaves them set.
        PlayerPrefs.SetString("GameName", valArr[1] + ":" + GameName);
        PlayerPrefs.SetString("GameMode", valArr[1]);
        PlayerPrefs.SetString("Mode", "Create");

        switch (valArr[1])
        {
            case "RPS":
                ChangeScene("RPS");
                break;

            case "TTT":
                ChangeScene("TTT");
                break;

            case "GC":
                ChangeScene("GC");
                break;

            case "WH":
                ChangeScene("WH");
                break;

            default:
                Toast.makeToast("Mode currently unavailable");
                break;
        }
    }

    public void JoinRoom(RoomInfo Info)
    {
        string roominfoname = Info.Name;
        // Takes the text before the first colon. A name with no colon is taken whole, and GameMode
        // rejects it unless it equals a mode code.
        string roomInfonameMode = roominfoname.Split(':')[0];

        PlayerPrefs.SetString("GameName", roominfoname);
        PlayerPrefs.SetString("GameMode", roomInfonameMode);
        PlayerPrefs.SetString("Mode", "Join");

        GameMode(roomInfonameMode);
    }

    #endregion RoomHandling

    #region Sonstiges

    private void GameMode(string GameModeShort)
    {
        switch (GameModeShort)
        {
            case "RPS":
                ChangeScene("RPS");
                break;

            case "TTT":
                ChangeScene("TTT");
                break;

            case "GC":
                ChangeScene("GC");
                break;

            case "WH":
                ChangeScene("WH");
                break;

            default:
                print("mode " + GameModeShort + " not accepted");
                break;
        }
    }

    /// <summary>
    /// Loads by build index only when the index is above 0.
    /// </summary>
    private void ChangeScene(int index = 0)
    {
        if (index > 0)
        {
            SceneManager.LoadScene(index);
        }
    }

    /// <summary>
    /// An empty or one-character name loads nothing.
    /// </summary>
    private void ChangeScene(string name = "")
    {
        if (name.Length > 1)
        {
            SceneManager.LoadScene(name);
        }
    }

    #endregion Sonstiges
}
