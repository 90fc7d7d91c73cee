/*
 * Networked player that tags itself Local or Remote, shares the stored username as enemyName and
 * relays a move index; on the server it also gives client authority over the SchereSteinPapier and
 * PlayerManager objects to this player's owner. SendIndex goes as a command to the server, which
 * range-checks it and broadcasts it by RPC to set Index on each client's copy. For names, a
 * client's command is re-broadcast by the server, while the server calls the RPC directly.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;

public class Player : NetworkBehaviour
{
    public int Index;
    public int Punkte;
    [SyncVar]
    public string enemyName;

    private void Start()
    {
        // On a host isClient and isServer are both true, so both name paths run.
        if (isClient) { SendName(PlayerPrefs.GetString("username"), "l"); }
        if (isServer) { SendName(PlayerPrefs.GetString("username"), "s"); }
        
        if (isLocalPlayer)
        {
            transform.name = $"netId: {netId} / Gegner: {PlayerPrefs.GetString("username")} / Local";
            transform.tag = "Local";
        }
        else
        {
            transform.name = "Remote";
            transform.tag = "Remote";
        }

        if (isServer)
        {
            if (!FindObjectOfType<SchereSteinPapier>().GetComponent<NetworkIdentity>().hasAuthority)
            {
                FindObjectOfType<SchereSteinPapier>().GetComponent<NetworkIdentity>().AssignClientAuthority(GetComponent<NetworkIdentity>().clientAuthorityOwner);
            }

            if (!FindObjectOfType<PlayerManager>().GetComponent<NetworkIdentity>().hasAuthority)
            {
                FindObjectOfType<PlayerManager>().GetComponent<NetworkIdentity>().AssignClientAuthority(GetComponent<NetworkIdentity>().clientAuthorityOwner);
            }
        }
    }

    private void Update()
    {

        // Runs every frame on the server: whenever the Remote-tagged object reports authority, it
        // is reassigned to this player's connection owner.
        if(isServer && GameObject.FindWithTag("Remote") != null && GameObject.FindWithTag("Remote").GetComponent<NetworkIdentity>().hasAuthority)
        {
            GameObject.FindWithTag("Remote").GetComponent<NetworkIdentity>().AssignClientAuthority(GetComponent<NetworkIdentity>().clientAuthorityOwner);
        }

        if (!isLocalPlayer)
        {
            transform.name = $"netId: {netId} / Gegner: {enemyName} / Remote";
            // Written every frame, so the label catches up whenever the enemyName SyncVar changes;
            // the ConnectedPlayer object needs a TextMeshProUGUI on its third child.
            GameObject.Find("ConnectedPlayer").transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = enemyName;
        }
    }

    public void SendIndex(int index)
    {
        CmdSendIndexLocal(index);
    }

    [Command]
    public void CmdSendIndexLocal(int index)
    {
        // The range 0..3 matches the sprite list SchereSteinPapier indexes; 0 passes because it is
        // sent to clear a choice.
        if (index < 0 || index > 3) { return; }
        RpcSendIndex(index);
    }

    [ClientRpc]
    public void RpcSendIndex(int index)
    {
        Index = index;
    }

    public void SendName(string name, string side)
    {
        // Any side string other than "l" or "s" sends nothing.
        if(side == "l") { CmdSendNameL(name); }
        if(side == "s") { RpcSendNameS(name); }
    }

    [Command]
    public void CmdSendNameL(string name)
    {
        RpcSendNameL(name);
    }

    [ClientRpc]
    public void RpcSendNameS(string name)
    {
        enemyName = name;
    }

    [ClientRpc]
    public void RpcSendNameL(string name)
    {
        enemyName = name;
    }

}
