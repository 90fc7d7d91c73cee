/*
 * Runs the network side of a game scene with Photon PUN. Start reads the room name, mode and
 * Join/Create choice that PUN_PrepareConnection stored in PlayerPrefs, takes the nickname from the
 * save file, and then creates or joins that room. The Photon callbacks keep the Me and Opponent
 * labels set to the two players' nicknames and report room events as toasts. Escape leaves the
 * room and returns to the GameCreation scene.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PUN_Connection : MonoBehaviourPunCallbacks
{
    public string RoomName;
    public string RoomMode;
    public string Mode;

    private string path;

    public TextMeshProUGUI Me;
    public TextMeshProUGUI Opponent;

    private Photon.Realtime.Player OpponentPlayer;

    private Photon.Realtime.Player MePlayer;

    private void Start()
    {
        path = Application.persistentDataPath + "/SSP.txt";

        RoomName = PlayerPrefs.GetString("GameName");
        RoomMode = PlayerPrefs.GetString("GameMode");
        Mode = PlayerPrefs.GetString("Mode");
        Me.text = "0";
        Opponent.text = "0";
        // With no save, GetSaveGameData returns null and reading Nickname throws.
        PhotonNetwork.NickName = GetSaveGameData().Nickname; //Set Nickname by savegames nickname
        Me.text = PhotonNetwork.NickName;
        MePlayer = PhotonNetwork.LocalPlayer;

        // Any Mode other than "Join" or "Create" leaves the player outside a room.
        switch (Mode)
        {
            case "Join":
                JoinRoom();
                break;

            case "Create":
                CreateRoom();
                break;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.LeaveLobby();
            PhotonNetwork.Disconnect();
            SceneManager.LoadScene("GameCreation");
        }
    }

    /// <summary>
    /// Shows the joining player on the creator's side. A joiner finds the creator through
    /// OnJoinedRoom instead.
    /// </summary>
    public override void OnPlayerEnteredRoom(Photon.Realtime.Player newPlayer)
    {
        OpponentPlayer = newPlayer;
        Opponent.text = OpponentPlayer.NickName;
    }

    public override void OnMasterClientSwitched(Photon.Realtime.Player newMasterClient)
    {
        // Only the client that became master client shows the toast.
        if (newMasterClient.NickName.Equals(PhotonNetwork.NickName))
        {
            Toast.makeToast("New host is: " + newMasterClient.NickName);
        }
    }

    #region ConnectionMethods

    public void CreateRoom()
    {
        // Without a ready connection, neither CreateRoom nor JoinRoom does anything or reports it.
        if (PhotonNetwork.IsConnectedAndReady)
        {
            // The games are two-player, so the room takes two players.
            RoomOptions roomops = new RoomOptions { IsVisible = true, MaxPlayers = 2, IsOpen = true };
            ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
            // The mode is also stored in room property "m". The lobby list in
            // PUN_PrepareConnection reads the mode from the room name prefix instead.
            props.Add("m", RoomMode);
            roomops.CustomRoomProperties = props;
            PhotonNetwork.CreateRoom(RoomName, roomops, TypedLobby.Default);
        }
    }

    public void JoinRoom()
    {
        if (PhotonNetwork.IsConnectedAndReady)
        {
            PhotonNetwork.JoinRoom(RoomName);
        }
    }

    #endregion ConnectionMethods

    #region PUN_Callbacks

    public override void OnConnectedToMaster()
    {
        Toast.makeToast("Successfully connected to Master.");
    }

    public override void OnCreatedRoom()
    {
        Toast.makeToast("Room \"" + PhotonNetwork.CurrentRoom.Name + "\" created successfully.");
    }

    public override void OnPlayerLeftRoom(Photon.Realtime.Player otherPlayer)
    {
        Toast.makeToast("Opponent has left the game");
    }

    public override void OnJoinedRoom()
    {
        Toast.makeToast("Room " + PhotonNetwork.CurrentRoom.Name + " joined successfully.");
        // In a two-player room the only other player is the creator, so entry 0 is the opponent.
        if (PhotonNetwork.PlayerListOthers.Length > 0)
        {
            Opponent.text = PhotonNetwork.PlayerListOthers[0].NickName;
        }
    }

    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        Toast.makeToast("Room creation failed.\n" + message);
    }

    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        Toast.makeToast("Room joining failed.\n" + message);
    }

    #endregion PUN_Callbacks

    #region SaveGameMethods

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

    #endregion SaveGameMethods
}
