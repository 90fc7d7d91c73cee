// Stand-in for UNet (UnityEngine.Networking, UnityEngine.Networking.Match), the engine's networking,
// and Unity's matchmaker, a game's server: neither is rebuilt. NetworkMatch holds the one matchmaker
// of the run. This phone is one side of a match; without Unity's weaver [Command] and [ClientRpc]
// calls run where they are made, and what the other phone sends comes from host/'s peer commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
    }

    public class NetworkConnection
    {
    }

    public class NetworkIdentity : MonoBehaviour
    {
        internal uint netId;
        internal bool isLocalPlayer;

        public NetworkConnection clientAuthorityOwner { get; private set; }
        public bool hasAuthority => clientAuthorityOwner == NetworkManager.local;

        public bool AssignClientAuthority(NetworkConnection conn)
        {
            clientAuthorityOwner = conn;
            return true;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer => NetworkManager.server;
        public bool isClient => NetworkManager.client;
        public bool isLocalPlayer => GetComponent<NetworkIdentity>().isLocalPlayer;
        public uint netId => GetComponent<NetworkIdentity>().netId;
    }

    public class NetworkManager : MonoBehaviour
    {
        internal static bool server, client;
        internal static readonly NetworkConnection local = new NetworkConnection();
        private static uint lastNetId;
        private readonly List<GameObject> players = new List<GameObject>();

        public GameObject playerPrefab;
        public NetworkMatch matchMaker;

        public void StartMatchMaker() => matchMaker = new NetworkMatch();

        /// <summary>
        /// The match info is ignored and nothing goes over a network, unlike UNet, which starts a
        /// server and a local client through the match's relay.
        /// </summary>
        public void StartHost(MatchInfo info) => Connect(true);

        /// <summary>Joins as client only: the local player and the host's player are spawned.</summary>
        public void StartClient(MatchInfo info)
        {
            Connect(false);
            Spawn(new NetworkConnection(), false);
        }

        /// <summary>A client joins the match this phone hosts: its player is spawned here.</summary>
        public void ConnectPeer() => Spawn(new NetworkConnection(), false);

        public void StopClient()
        {
            foreach (NetworkIdentity id in SceneIdentities())
            {
                id.gameObject.SetActive(false);
            }
            players.ForEach(Destroy);
            players.Clear();
            server = client = false;
        }

        /// <summary>The scene's network objects, which wait inactive until they are spawned.</summary>
        private NetworkIdentity[] SceneIdentities() => Engine.Components.OfType<NetworkIdentity>().Where(i => !players.Contains(i.gameObject)).ToArray();

        private void Connect(bool asServer)
        {
            server = asServer;
            client = true;
            foreach (NetworkIdentity id in SceneIdentities())
            {
                id.netId = ++lastNetId;
                id.gameObject.SetActive(true);
            }
            Spawn(local, true);
        }

        private void Spawn(NetworkConnection owner, bool isLocalPlayer)
        {
            GameObject player = Instantiate(playerPrefab);
            NetworkIdentity id = player.GetComponent<NetworkIdentity>();
            id.netId = ++lastNetId;
            id.isLocalPlayer = isLocalPlayer;
            id.AssignClientAuthority(owner);
            players.Add(player);
        }
    }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
        public ulong networkId { get; internal set; }
    }

    public class MatchInfoSnapshot
    {
        internal uint maxSize;
        internal int currentSize;

        public string name { get; internal set; }
        public ulong networkId { get; internal set; }
    }

    public class NetworkMatch
    {
        private static readonly List<MatchInfoSnapshot> matches = new List<MatchInfoSnapshot>();
        private static ulong lastId;

        /// <summary>Set by a test's own call: the matchmaker refuses to create matches, as a server that is down.</summary>
        public static bool Down;

        /// <summary>
        /// The callback runs inside the call and nothing is returned. UNet's matchmaker instead
        /// answers later from a coroutine it returns. ListMatches, JoinMatch and DestroyMatch here
        /// also answer at once.
        /// </summary>
        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, Action<bool, string, MatchInfo> callback)
        {
            if (Down)
            {
                callback(false, "Matchmaker unavailable", null);
                return;
            }
            MatchInfoSnapshot match = new MatchInfoSnapshot { name = matchName, networkId = ++lastId, maxSize = matchSize, currentSize = 1 };
            matches.Add(match);
            callback(true, "", new MatchInfo { networkId = match.networkId });
        }

        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, Action<bool, string, List<MatchInfoSnapshot>> callback) =>
            callback(true, "", matches.Where(m => m.name.Contains(matchNameFilter)).Skip(startPageNumber * resultPageSize).Take(resultPageSize).ToList());

        public void JoinMatch(ulong netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreForClient, int requestDomain, Action<bool, string, MatchInfo> callback)
        {
            MatchInfoSnapshot match = matches.Find(m => m.networkId == netId);
            if (match == null || match.currentSize >= match.maxSize)
            {
                callback(false, match == null ? "Match not found" : "Match is full", null);
                return;
            }
            match.currentSize++;
            callback(true, "", new MatchInfo { networkId = netId });
        }

        public void DestroyMatch(ulong netId, int requestDomain, Action<bool, string> callback)
        {
            bool found = matches.RemoveAll(m => m.networkId == netId) > 0;
            callback(found, found ? "" : "Match not found");
        }
    }
}
