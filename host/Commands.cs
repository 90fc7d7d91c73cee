/*
 * Reads one typed command, acts on the current scene's objects or on the Photon and UNet classes,
 * and then advances the engine by frames. Run splits the line into a command word and the rest.
 * The UI commands look objects up in Engine.Objects by name or by label. The peer commands go to
 * PhotonServer, NetworkMatch, NetworkManager, or reflection on the game's scripts. The command
 * runs inside Engine.Catch, and the frames run only after that call returns, so a command's
 * effects show once Engine.Frame has run.
 */
using System;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands: a player's taps and keys, and with peer what the other phone sends.
/// After each command one frame runs (and one more when it loaded a scene, for the scene's Start).
/// </summary>
public static class Commands
{
    private const string Usage = "commands: click NAME | type NAME TEXT | select NAME INDEX | key KEY | wait SECONDS | scene NAME|INDEX | show | peer ...";

    public static void Run(string line)
    {
        // Only the first space splits: "type Name Ann Lee" gives "type" and "Name Ann Lee". An
        // empty line gives one empty part, which falls to the usage text.
        string[] parts = line.Trim().Split(' ', 2);
        string rest = parts.Length > 1 ? parts[1] : "";
        string[] args = rest.Split(' ');
        // Every command but wait advances exactly one frame.
        int frames = 1;
        Engine.Catch(() =>
        {
            switch (parts[0])
            {
                case "click": Click(rest); break;
                // The text is everything after the name, with its spaces kept: "type Name Ann Lee"
                // sets "Ann Lee", and "type Name" alone sets an empty text.
                case "type": Find<TextMeshProUGUI>(args[0]).text = rest.Split(' ', 2).ElementAtOrDefault(1) ?? ""; break;
                case "select": Find<TMP_Dropdown>(args[0]).value = int.Parse(args[1]); break;
                case "key": Engine.Press(Enum.Parse<KeyCode>(args[0])); break;
                // Seconds become frames at the current frame time, rounded up. With a deltaTime of
                // 0.02, "wait 0.5" gives 25 frames and "wait 0.51" gives 26. A wait of 0 or less
                // runs none.
                case "wait": frames = (int)Math.Ceiling(double.Parse(args[0]) / Time.deltaTime); break;
                case "scene":
                    // A number loads by build index (0 is Menu, as Scenes.AddAll adds it first);
                    // anything else loads by name.
                    if (int.TryParse(rest, out int index)) SceneManager.LoadScene(index);
                    else SceneManager.LoadScene(rest);
                    break;
                case "show": Show(); break;
                case "peer": Peer(args); break;
                default: Console.WriteLine(Usage); break;
            }
        });
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
            if (Engine.Loaded)
            {
                Engine.Frame();
            }
        }
    }

    /// <summary>
    /// Picks the first active object in Engine.Objects order that has exactly that name and carries
    /// a T. When there is none it throws rather than returning null.
    /// </summary>
    private static T Find<T>(string name) =>
        Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null)
        ?? throw new ArgumentException($"nothing active named {name} has a {typeof(T).Name}");

    /// <summary>Taps the active button of that name or label, when the button and its raycast filters take it.</summary>
    private static void Click(string name)
    {
        // A button matches by its own name or by the text of its first child, which is where
        // Scenes.Button puts the label. So "click Start" and "click start_button" tap the same
        // button.
        Button button = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null
            && (b.name == name || b.transform.childCount > 0 && b.transform.GetChild(0).GetComponent<TextMeshProUGUI>()?.text == name));
        if (button == null)
        {
            Console.WriteLine($"no active button {name}");
        }
        else if (!button.enabled || button.gameObject.GetComponents<ICanvasRaycastFilter>().Any(f => !f.IsRaycastLocationValid(new Vector2(), null)))
        {
            // A disabled button, or one with a raycast filter that refuses the point (0, 0) with
            // no camera, is reported instead of tapped.
            Console.WriteLine($"{button.name} takes no tap");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    /// <summary>Prints each active object that shows a text or an image.</summary>
    private static void Show()
    {
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            // Names print as parent/child, so a button's label shows as, for example,
            // o_save_button/label.
            string name = o.transform.parent == null ? o.name : o.transform.parent.name + "/" + o.name;
            TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
            if (text != null)
            {
                // The colour is printed only when it is not white.
                Console.WriteLine($"{name}: {text.text}" + (text.color.Equals(Color.white) ? "" : $" ({text.color})"));
            }
            Image image = o.GetComponent<Image>();
            if (image != null)
            {
                // Alpha keeps at most two decimals: 0 prints as 0, and 0.5 as 0.5.
                Console.WriteLine($"{name}: image {image.sprite?.name}, alpha {image.color.a:0.##}");
            }
        }
    }

    /// <summary>What the other phone sends, handed to the network stand-ins.</summary>
    private static void Peer(string[] args)
    {
        switch (args[0])
        {
            case "room": PhotonServer.PeerRoom(args[1], args[2]); break;
            case "enter": PhotonServer.PeerEnter(args[1]); break;
            case "leave": PhotonServer.PeerLeave(args[1]); break;
            case "rpc": PhotonServer.PeerRpc(args[2], args[3]); break;
            // The match is made through a fresh NetworkMatch with room for 2 players. NetworkMatch
            // keeps its matches in a static list, so this phone's ListMatches sees it too.
            case "match": new NetworkMatch().CreateMatch(args[1], 2, true, "", "", "", 0, 0, (success, info, match) => { }); break;
            case "connect": UnityEngine.Object.FindObjectOfType<NetworkManager>().ConnectPeer(); break;
            case "call":
                // Calls a public Player method by name on the object tagged Remote. The text is
                // converted to the type of the method's first parameter, so "5" becomes 5 for an
                // int parameter.
                Player remote = GameObject.FindWithTag("Remote").GetComponent<Player>();
                MethodInfo method = typeof(Player).GetMethod(args[1]);
                method.Invoke(remote, new[] { Convert.ChangeType(args[2], method.GetParameters()[0].ParameterType) });
                break;
            case "sync":
                // Sets a public field on the first active component whose type name matches,
                // converting the text to the field's type. First throws when no component matches.
                Component component = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).First(c => c.GetType().Name == args[1]);
                FieldInfo field = component.GetType().GetField(args[2]);
                field.SetValue(component, Convert.ChangeType(args[3], field.FieldType));
                break;
            default:
                Console.WriteLine("peer: room ROOM NICK | enter NICK | leave NICK | rpc NICK METHOD VALUE | match NAME | connect | call METHOD VALUE | sync COMPONENT FIELD VALUE");
                break;
        }
    }
}
