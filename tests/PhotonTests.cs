/*
 * Plays the lobby and the rock-paper-scissors room, where "peer" commands and PhotonServer make
 * other players create, join and leave rooms or send RPCs. The tests check the toasts, the room
 * list's labels, PlayerPrefs and PhotonNetwork.CurrentRoom. Lobby starts from
 * PhotonNetwork.Disconnect, opens the menu with a saved nickname and clicks start, and most tests
 * begin there. The last test calls RPS's WhoWon by reflection for every pair of hands.
 */
using System.Reflection;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;

public class PhotonTests
{
    /// <summary>From the menu with a saved nickname into the lobby, which connects and joins.</summary>
    private static void Lobby()
    {
        PhotonNetwork.Disconnect();
        Game.Start(0, "Anna");
        // At the fixed 0.02 seconds a frame, a wait of 0.1 seconds runs five frames.
        Game.Run("click start_button", "wait 0.1");
    }

    [Fact]
    public void LobbyConnectsAndListsRoomsWithPlayers()
    {
        PhotonNetwork.Disconnect();
        Game.Start(0, "Anna");
        Game.Run("click start_button");
        Assert.Contains("ToastPanel/text: ConnectedToMaster", Game.Show());
        Assert.Contains("ToastPanel/text: JoinedLobby", Game.Show());

        // A peer named Lia opens RPS:Lobby, so the list shows one of two players; Max joining the
        // same room raises it to 2/2, and the room leaves the list once both have gone.
        Game.Run("peer room RPS:Lobby Lia");
        Assert.Contains("label: RPS:Lobby - 1/2", Game.Show());
        Game.Run("peer room RPS:Other Oli", "peer room RPS:Lobby Max");
        string shown = Game.Show();
        Assert.Contains("label: RPS:Lobby - 2/2", shown);
        Assert.Contains("label: RPS:Other - 1/2", shown);
        Game.Run("peer leave Lia", "peer leave Max");
        shown = Game.Show();
        Assert.DoesNotContain("RPS:Lobby", shown);
        Assert.Contains("label: RPS:Other - 1/2", shown);
        Game.Run("peer leave Oli");
        Game.Run("key Escape");
        // The toast is compared with PhotonNetwork.CountOfRooms as it stands after the peers have
        // left.
        Assert.Contains("ToastPanel/text: Active rooms:" + PhotonNetwork.CountOfRooms, Game.Show());
    }

    [Fact]
    public void CreateMakesTheRoomOfTheChosenMode()
    {
        Lobby();
        // The room name gets the "RPS:" prefix of the selected mode, and the name, the mode and
        // "Create" are all kept in PlayerPrefs.
        Game.Run("type txt_GameName Create", "click create_button");
        Assert.Equal("RPS:Create", PlayerPrefs.GetString("GameName"));
        Assert.Equal("RPS", PlayerPrefs.GetString("GameMode"));
        Assert.Equal("Create", PlayerPrefs.GetString("Mode"));
        Assert.Equal("Anna", Game.Text("Me"));
        Assert.Contains("ToastPanel/text: Room \"RPS:Create\" created successfully.", Game.Show());
        // Carl enters after Bob and changes neither the Opponent label nor the count of two, the
        // size that the list's "/2" shows.
        Game.Run("peer enter Bob", "peer enter Carl");
        Assert.Equal("Bob", Game.Text("Opponent"));
        Assert.Equal(2, PhotonNetwork.CurrentRoom.PlayerCount);

        // A peer holds RPS:Taken first, so creating a room of the same name fails.
        Game.Run("key Escape", "peer room RPS:Taken Ann", "type txt_GameName Taken", "click create_button", "wait 0.1");
        Assert.Contains("Room creation failed.\nA game with the specified id already exists.", Game.Show());
        Game.Run("key Escape", "select Dropdown 1");
        // Dropdown option 1 asks for a scene named TTT that no AddScene call has registered, so
        // Engine.Load prints its message and the current scene stays.
        Assert.Contains("Scene 'TTT' couldn't be loaded", Game.Run("click create_button"));
    }

    [Fact]
    public void TappingAListedRoomJoinsIt()
    {
        Lobby();
        Game.Run("peer room RPS:Join Ann", "click RPS:Join - 1/2");
        Assert.Equal("Join", PlayerPrefs.GetString("Mode"));
        Assert.Contains("ToastPanel/text: Room RPS:Join joined successfully.", Game.Show());
        Assert.Equal("Ann", Game.Text("Opponent"));

        Game.Run("key Escape", "peer room RPS:Gone Gus", "wait 0.1");
        // Gus leaves through PhotonServer directly, with no frame run, so the list still shows
        // RPS:Gone when the join fails.
        PhotonServer.PeerLeave("Gus");
        Game.Run("click RPS:Gone - 1/2", "wait 0.1");
        Assert.Contains("Room joining failed.\nGame does not exist", Game.Show());
    }

    [Fact]
    public void PlayersEnteringAndLeavingShowInTheRoom()
    {
        Lobby();
        // The room's creator, Ann, leaves, and after one more frame the toast names Anna as the
        // new host.
        Game.Run("peer room RPS:Host Ann", "click RPS:Host - 1/2", "peer leave Ann");
        Assert.Contains("Opponent has left the game", Game.Show());
        Game.Run("wait 0.02");
        Assert.Contains("ToastPanel/text: New host is: Anna", Game.Show());
        Game.Run("peer enter Bob");
        Assert.Equal("Bob", Game.Text("Opponent"));
    }

    [Fact]
    public void ARoundRevealsBothHandsAndResets()
    {
        Lobby();
        Game.Run("type txt_GameName Round", "click create_button", "peer enter Ann");
        // Rock is sent as 1, and the peer's 3 is shown as Scissors: (1 - 3 + 3) % 3 = 1, a win, as
        // RockBeatsScissorsBeatsPaperBeatsRock maps it.
        Assert.Contains("PhotonView: RPC EnemyChoose(1) to Others", Game.Run("click Rock"));
        Game.Run("peer rpc Ann EnemyChoose 3", "wait 1.5");
        Assert.Equal("You won", Game.Text("WhoWonText"));
        Assert.Contains("ImageOpponent: image Scissors, alpha 1", Game.Show());
        // About 1.6 seconds later this side sends 0, and after another 1.5 seconds the text is
        // back to the prompt and the hands are hidden.
        Assert.Contains("PhotonView: RPC EnemyChoose(0) to Others", Game.Run("wait 1.6"));
        Game.Run("wait 1.5");
        Assert.Equal("Please choose...", Game.Text("WhoWonText"));
        Assert.DoesNotContain("ImageMe: image Rock, alpha 1", Game.Show());

        // The opponent's reset comes first: this side ends the round too.
        Game.Run("click Paper", "peer rpc Ann EnemyChoose 1", "wait 1.5");
        // Paper, 2, against the peer's Rock, 1, gives (2 - 1 + 3) % 3 = 1, a win.
        Assert.Equal("You won", Game.Text("WhoWonText"));
        Game.Run("peer rpc Ann EnemyChoose 0", "wait 1.5");
        Assert.Equal("Please choose...", Game.Text("WhoWonText"));
        Assert.Equal(0, Object.FindObjectOfType<RPS>().youchoosen);
    }

    [Fact]
    public void EscapeLeavesTheRoomAndConnectsAgain()
    {
        Lobby();
        Game.Run("type txt_GameName Leave", "click create_button", "wait 0.1");
        Game.Run("key Escape");
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.True(Game.Active("PUN_PrepareConnection"));
        Assert.Contains("ToastPanel/text: ConnectedToMaster", Game.Show());
    }

    [Fact]
    public void RockBeatsScissorsBeatsPaperBeatsRock()
    {
        RPS rps = new GameObject("RPS").AddComponent<RPS>();
        rps.WhoWonText = new GameObject("WhoWonText").AddComponent<TextMeshProUGUI>();
        // WhoWon is non-public, so it is called by reflection on an RPS that lives outside any
        // loaded scene.
        MethodInfo whoWon = typeof(RPS).GetMethod("WhoWon", BindingFlags.Instance | BindingFlags.NonPublic);
        // Indexed by (me - opponent + 3) % 3, where the + 3 keeps the value from going negative:
        // me 3 and opponent 1 give 5 % 3 = 2, "Opponent has won", while me 1 and opponent 3 give
        // 1, "You won".
        string[] byDifference = { "Draw", "You won", "Opponent has won" };
        for (int me = 1; me <= 3; me++)
        {
            for (int opponent = 1; opponent <= 3; opponent++)
            {
                rps.youchoosen = me;
                rps.enemychoosen = opponent;
                whoWon.Invoke(rps, null);
                Assert.Equal(byDifference[(me - opponent + 3) % 3], rps.WhoWonText.text);
            }
        }
        rps.WhoWonText.text = "Please choose";
        // An enemychoosen of 0 means the opponent has not chosen yet, and WhoWon must then leave
        // the text as it was.
        rps.enemychoosen = 0;
        whoWon.Invoke(rps, null);
        Assert.Equal("Please choose", rps.WhoWonText.text);
    }
}
