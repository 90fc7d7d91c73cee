// Stand-in for Photon PUN (Photon.Pun, Photon.Realtime, ExitGames.Client.Photon) and Photon's cloud,
// a game's server that is not rebuilt. PhotonServer is the one server of the run, with its rooms;
// PhotonNetwork is this phone's client of it; the other phones are PhotonServer's Peer calls, which
// host/'s peer commands make. What the server sends arrives one message a frame and goes to every
// active MonoBehaviourPunCallbacks, as PUN's callbacks do.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
    }
}

namespace Photon.Realtime
{
    public class Player
    {
        public string NickName { get; set; }
        public int ActorNumber { get; internal set; }
    }

    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();
    }

    public class RoomOptions
    {
        public bool IsVisible { get; set; } = true;
        public bool IsOpen { get; set; } = true;
        public int MaxPlayers { get; set; }
        public ExitGames.Client.Photon.Hashtable CustomRoomProperties { get; set; }
    }

    public class RoomInfo
    {
        internal readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
        internal RoomOptions options;
        internal int lastActor, master;

        public string Name { get; internal set; }
        public int PlayerCount => players.Count;
        public int MaxPlayers => options.MaxPlayers;
    }

    public class Room : RoomInfo
    {
    }
}

namespace Photon.Pun
{
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    public enum RpcTarget
    {
        /// <summary>
        /// Only Others exists here; PUN's RpcTarget also has targets such as All and MasterClient.
        /// </summary>
        Others
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnRoomListUpdate(List<RoomInfo> roomList) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
    }

    public class PhotonView : MonoBehaviour
    {
        public static PhotonView Get(Component component) => component.GetComponent<PhotonView>();

        /// <summary>
        /// This stub only logs the call; PUN sends the RPC to the other clients, and nothing here
        /// reaches another phone.
        /// </summary>
        public void RPC(string methodName, RpcTarget target, params object[] parameters) =>
            Debug.Log($"PhotonView: RPC {methodName}({string.Join(", ", parameters)}) to {target}");
    }

    public static class PhotonNetwork
    {
        internal static readonly Queue<Action> inbox = new Queue<Action>();
        private static bool inLobby;

        static PhotonNetwork() => Engine.Tick += () =>
        {
            if (inbox.Count > 0)
            {
                inbox.Dequeue()();
            }
        };

        public static Player LocalPlayer { get; } = new Player();
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }
        public static Room CurrentRoom { get; private set; }
        public static bool IsConnectedAndReady { get; private set; }
        public static int CountOfRooms => PhotonServer.rooms.Count;
        public static Player[] PlayerListOthers => CurrentRoom.players.Values.Where(p => p != LocalPlayer).OrderBy(p => p.ActorNumber).ToArray();

        internal static void Send(Action<MonoBehaviourPunCallbacks> callback) => inbox.Enqueue(() =>
        {
            foreach (MonoBehaviourPunCallbacks c in Engine.Components.OfType<MonoBehaviourPunCallbacks>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray())
            {
                Engine.Catch(() => callback(c));
            }
        });

        /// <summary>As Photon's lobby does, the list holds only the rooms that changed; a room that went has no players.</summary>
        internal static void RoomListChanged(List<RoomInfo> changed)
        {
            if (inLobby)
            {
                Send(c => c.OnRoomListUpdate(changed));
            }
        }

        /// <summary>
        /// The client is ready at once, with OnConnectedToMaster queued for a later frame. PUN, by
        /// contrast, first connects to the Photon cloud over the network.
        /// </summary>
        public static void ConnectUsingSettings()
        {
            IsConnectedAndReady = true;
            Send(c => c.OnConnectedToMaster());
        }

        /// <summary>
        /// No OnDisconnected callback is queued here, unlike PUN, which calls OnDisconnected after
        /// a disconnect.
        /// </summary>
        public static void Disconnect()
        {
            LeaveRoom();
            inLobby = false;
            IsConnectedAndReady = false;
            inbox.Clear();
        }

        public static void JoinLobby(TypedLobby typedLobby)
        {
            inLobby = true;
            Send(c => c.OnJoinedLobby());
            RoomListChanged(PhotonServer.rooms.Values.ToList<RoomInfo>());
        }

        public static void LeaveLobby() => inLobby = false;

        public static void CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
        {
            if (PhotonServer.rooms.ContainsKey(roomName))
            {
                Send(c => c.OnCreateRoomFailed(32766, "A game with the specified id already exists."));
                return;
            }
            Enter(PhotonServer.Create(roomName, roomOptions));
            Send(c => c.OnCreatedRoom());
            Send(c => c.OnJoinedRoom());
        }

        public static void JoinRoom(string roomName)
        {
            if (!PhotonServer.rooms.TryGetValue(roomName, out Room room))
            {
                Send(c => c.OnJoinRoomFailed(32758, "Game does not exist"));
            }
            else if (room.PlayerCount >= room.MaxPlayers)
            {
                Send(c => c.OnJoinRoomFailed(32765, "Game full"));
            }
            else
            {
                Enter(room);
                Send(c => c.OnJoinedRoom());
            }
        }

        private static void Enter(Room room)
        {
            inLobby = false;
            CurrentRoom = room;
            PhotonServer.Join(room, LocalPlayer);
        }

        /// <summary>
        /// Only the room is cleared: no OnLeftRoom callback is queued, unlike PUN, which calls it
        /// after leaving.
        /// </summary>
        public static void LeaveRoom()
        {
            if (CurrentRoom != null)
            {
                PhotonServer.Leave(CurrentRoom, LocalPlayer);
                CurrentRoom = null;
            }
        }
    }

    /// <summary>
    /// The server: its rooms, and the other phones' calls (the Peer methods).
    /// </summary>
    public static class PhotonServer
    {
        internal static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

        internal static Room Create(string name, RoomOptions options) => rooms[name] = new Room { Name = name, options = options };

        internal static void Join(Room room, Player player)
        {
            player.ActorNumber = ++room.lastActor;
            if (room.players.Count == 0)
            {
                room.master = player.ActorNumber;
            }
            room.players.Add(player.ActorNumber, player);
            PhotonNetwork.RoomListChanged(new List<RoomInfo> { room });
        }

        internal static void Leave(Room room, Player player)
        {
            room.players.Remove(player.ActorNumber);
            bool here = room == PhotonNetwork.CurrentRoom && player != PhotonNetwork.LocalPlayer;
            if (here)
            {
                PhotonNetwork.Send(c => c.OnPlayerLeftRoom(player));
            }
            if (room.players.Count == 0)
            {
                rooms.Remove(room.Name);
            }
            else if (room.master == player.ActorNumber)
            {
                Player next = room.players.Values.OrderBy(p => p.ActorNumber).First();
                room.master = next.ActorNumber;
                if (here)
                {
                    PhotonNetwork.Send(c => c.OnMasterClientSwitched(next));
                }
            }
            PhotonNetwork.RoomListChanged(new List<RoomInfo> { room });
        }

        /// <summary>Another phone's player makes the room (MaxPlayers 2, as the game makes them), or joins it when it is there.</summary>
        public static void PeerRoom(string roomName, string nickName) =>
            PeerJoin(rooms.TryGetValue(roomName, out Room room) ? room : Create(roomName, new RoomOptions { MaxPlayers = 2 }), nickName);

        /// <summary>Another phone's player joins this phone's room.</summary>
        public static void PeerEnter(string nickName) => PeerJoin(PhotonNetwork.CurrentRoom, nickName);

        private static void PeerJoin(Room room, string nickName)
        {
            if (room.PlayerCount >= room.MaxPlayers)
            {
                Debug.Log($"Photon: {nickName} could not join {room.Name}: Game full");
                return;
            }
            Player player = new Player { NickName = nickName };
            Join(room, player);
            if (room == PhotonNetwork.CurrentRoom)
            {
                PhotonNetwork.Send(c => c.OnPlayerEnteredRoom(player));
            }
        }

        /// <summary>Another phone's player leaves its room; a player of that name in this phone's room goes first.</summary>
        public static void PeerLeave(string nickName)
        {
            Room room = rooms.Values.OrderBy(r => r != PhotonNetwork.CurrentRoom).First(r => r.players.Values.Any(p => p.NickName == nickName && p != PhotonNetwork.LocalPlayer));
            Leave(room, room.players.Values.First(p => p.NickName == nickName && p != PhotonNetwork.LocalPlayer));
        }

        /// <summary>Another phone's RPC arrives: the [PunRPC] method on the scene's PhotonViews' components runs with the value.</summary>
        public static void PeerRpc(string methodName, string value) => PhotonNetwork.inbox.Enqueue(() =>
        {
            foreach (PhotonView view in Engine.Components.OfType<PhotonView>().Where(v => v.gameObject.activeInHierarchy).ToArray())
            {
                foreach (Component c in view.gameObject.components)
                {
                    MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (method != null && method.IsDefined(typeof(PunRPC)))
                    {
                        Engine.Catch(() => method.Invoke(c, new[] { Convert.ChangeType(value, method.GetParameters()[0].ParameterType) }));
                    }
                }
            }
        });
    }
}
