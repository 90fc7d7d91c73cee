/*
 * Colours the own label green and the opponent label red, then each frame caches the Local- and
 * Remote-tagged player objects once they appear and shows LocalPlayerName in the own label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro;

public class PlayerManager : NetworkBehaviour
{
    public TextMeshProUGUI Du;
    public TextMeshProUGUI Gegner;
    public GameObject LocalPlayer;
    public GameObject RemotePlayer;

    [SyncVar]
    public string LocalPlayerName;
    public string RemotePlayerName;

    private void Start()
    {
        Du.color = Color.green;
        Gegner.color = Color.red;
    }

    // Update is called once per frame
    void Update()
    {
        if (LocalPlayer == null && GameObject.FindGameObjectWithTag("Local") != null)
        {
            LocalPlayer = GameObject.FindGameObjectWithTag("Local");
            // The username is read once, when the Local object is first found.
            LocalPlayerName = PlayerPrefs.GetString("username");
        }
        if(RemotePlayer == null && GameObject.FindGameObjectWithTag("Remote") != null)
        {
            RemotePlayer = GameObject.FindGameObjectWithTag("Remote");
        }

        Du.text = LocalPlayerName;
    }
}
