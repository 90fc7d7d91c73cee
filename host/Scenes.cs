/*
 * Builds the game's four scenes as object graphs and registers them with Engine in build order, so
 * scene indices 0 to 3 are Menu, GameCreation, RPS and SchereSteinPapier. Small helpers make named
 * objects, components and labelled buttons. Each scene builder creates ToastPlus first, then the
 * script objects, and then sets the scripts' public fields to the objects they use. Buttons are
 * wired straight to script methods through onClick. Objects that no field holds can still be
 * reached by name from the typed commands. Prefabs go to Engine.Prefab, and the UNet objects are
 * left inactive at the end of their scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The scenes in build order, each built as its scene file would hold it: the objects, names,
/// children and Inspector wiring that the scripts use. Sprites are blank placeholders with a name.
/// </summary>
public static class Scenes
{
    public static void AddAll()
    {
        // Registration order sets the build index: Menu's start_button calls ChangeScene(1), which
        // is GameCreation here.
        Engine.AddScene("Menu", MenuScene);
        Engine.AddScene("GameCreation", GameCreationScene);
        Engine.AddScene("RPS", RpsScene);
        Engine.AddScene("SchereSteinPapier", SchereSteinPapierScene);
    }

    /// <summary>
    /// A null parent leaves the object at the scene root.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Each call makes its own object, so two components added this way never share one; extra
    /// components go on through AddComponent.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    private static Button Button(string name, Transform parent, Action tap = null, string label = null)
    {
        Button button = Add<Button>(name, parent);
        if (label != null)
        {
            // The label is the button's first child, which Commands.Click reads to match a tap by
            // its visible text.
            Add<TextMeshProUGUI>("label", button.transform).text = label;
        }
        if (tap != null)
        {
            button.onClick.AddListener(tap);
        }
        return button;
    }

    /// <summary>A button with a label, kept out of the scene as a prefab.</summary>
    private static Button ButtonPrefab()
    {
        // The empty label still gives the prefab a first child text, just as Button makes one for
        // a labelled button.
        Button prefab = Button("ButtonPrefab", null, null, "");
        Engine.Prefab(prefab.gameObject);
        return prefab;
    }

    /// <summary>The Rock, Paper and Scissors buttons, each with an Image whose sprite is named after it; a tap chooses 1, 2 or 3.</summary>
    private static Transform[] Hands(Action<int> choose)
    {
        string[] hands = { "Rock", "Paper", "Scissors" };
        Transform[] buttons = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The choice is copied on each pass. A lambda over i itself would share the single
            // loop variable and see 3 after the loop, so every tap would choose 4.
            int choice = i + 1;
            buttons[i] = Button(hands[i], null, () => choose(choice)).transform;
            // The sprite name lets show print "image Rock", "image Paper" and "image Scissors".
            buttons[i].gameObject.AddComponent<Image>().sprite = new Sprite { name = hands[i] };
        }
        return buttons;
    }

    private static TextAsset English() =>
        new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Languages", "en.txt"))) { name = "en" };

    /// <summary>Made first in each scene, so that its Start runs before any script shows a toast.</summary>
    private static void Toasts()
    {
        ToastPlus toast = Add<ToastPlus>("ToastPlus");
        // MessagePanel holds the header and message texts; ToastPanel carries the Animator and its
        // own text child.
        toast.MessagePanel = Make("MessagePanel", toast.transform);
        Add<TextMeshProUGUI>("header", toast.MessagePanel.transform);
        Add<TextMeshProUGUI>("message", toast.MessagePanel.transform);
        toast.ToastPanel = Add<Animator>("ToastPanel", toast.transform).gameObject;
        Add<TextMeshProUGUI>("text", toast.ToastPanel.transform);
    }

    private static void MenuScene()
    {
        Toasts();
        Add<ScreenshotMaker>("ScreenshotMaker");

        Menu menu = Add<Menu>("Menu");
        // The LanguageReader sits on Menu's own object and is given only the English file.
        menu.gameObject.AddComponent<LanguageReader>().Files = new[] { English() };
        menu.Main = Make("Main");
        Button("start_button", menu.Main.transform, () => menu.ChangeScene(1), "Start");
        Button("options_button", menu.Main.transform, menu.ToOption, "Options");
        Button("credits_button", menu.Main.transform, menu.ToCredits, "Credits");
        menu.Option = Make("Option");
        menu.UsernameField = Add<TextMeshProUGUI>("o_username_textfield", menu.Option.transform);
        menu.PlaceholderField = Add<TextMeshProUGUI>("o_username_inputfield_placeholder", menu.Option.transform);
        Button("o_save_button", menu.Option.transform, menu.SaveGameData, "Save");
        Button("o_back_button", menu.Option.transform, menu.ToMenu, "Back");
        menu.Credits = Make("Credits");
        Button("c_back_button", menu.Credits.transform, menu.ToMenu, "Back");
        menu.NamePopUp = Make("NamePopUp");
        menu.UsernamePopupField = Add<TextMeshProUGUI>("popup_username_textfield", menu.NamePopUp.transform);
        // IgnoreUiRaycastWhenInactive is a raycast filter, so Commands.Click asks it before a tap
        // and may report that this button takes no tap.
        Button("popup_save_button", menu.NamePopUp.transform, menu.SaveGameDataPopup, "Save").gameObject.AddComponent<IgnoreUiRaycastWhenInactive>();
        menu.SplashImage = Make("SplashImage");

        // Splash and SplashLogo sit in no script field; their images show under their names in
        // show.
        Image splash = Add<Image>("Splash");
        splash.sprite = new Sprite { name = "Splash" };
        splash.gameObject.AddComponent<SplashController>();
        Add<Image>("SplashLogo", splash.transform).sprite = new Sprite { name = "Logo" };
        Add<AdScript>("AdScript");
        PlayGameScript games = Add<PlayGameScript>("PlayGameScript");
        // The leaderboard and achievement buttons are children of PlayGameScript's object and call
        // its methods directly.
        Button("leaderboard_button", games.transform, games.ShowLeaderBoard, "Leaderboard");
        Button("achievements_button", games.transform, games.ShowAchievements, "Achievements");
    }

    private static void GameCreationScene()
    {
        Toasts();
        PUN_PrepareConnection lobby = Add<PUN_PrepareConnection>("PUN_PrepareConnection");
        lobby.Dropdown = Add<TMP_Dropdown>("Dropdown");
        // The option order is the dropdown index: "select Dropdown 0" picks RPS, and 1 picks Tic
        // Tac Toe.
        foreach (string mode in new[] { "Rock Paper Scissors (RPS)", "Tic Tac Toe (TTT)", "GC (GC)", "WH (WH)" })
        {
            lobby.Dropdown.options.Add(new TMP_Dropdown.OptionData(mode));
        }
        lobby.ContentContainer = Make("ContentContainer").transform;
        lobby.ButtonPrefab = ButtonPrefab().transform;
        // txt_GameName is held by no field here, so scripts and typed commands reach it only by
        // its name.
        Add<TextMeshProUGUI>("txt_GameName");
        Button("create_button", null, lobby.CreateRoom, "Create");
    }

    private static void RpsScene()
    {
        Toasts();
        PUN_Connection connection = Add<PUN_Connection>("PUN_Connection");
        connection.Me = Add<TextMeshProUGUI>("Me");
        connection.Opponent = Add<TextMeshProUGUI>("Opponent");
        // RPS shares its object with a PhotonView, which is how PhotonServer.PeerRpc finds RPS's
        // [PunRPC] methods.
        RPS rps = Add<PhotonView>("RPS").gameObject.AddComponent<RPS>();
        rps.WhoWonText = Add<TextMeshProUGUI>("WhoWonText");
        // RPS's Me and Opponent are the very texts PUN_Connection holds, so both scripts see the
        // same objects.
        rps.Me = connection.Me.transform;
        rps.Opponent = connection.Opponent.transform;
        rps.ImageMe = Add<Image>("ImageMe");
        rps.ImageOpponent = Add<Image>("ImageOpponent");
        // Both hand images start fully transparent, and show prints them with alpha 0 until a
        // script changes the colour.
        rps.ImageMe.color = rps.ImageOpponent.color = new Color(1, 1, 1, 0);
        // The Hands buttons pass 1, 2 or 3 to RPS.Choose.
        Hands(rps.Choose);
    }

    /// <summary>The UNet lobby and game; the match's network objects wait inactive until they are spawned.</summary>
    private static void SchereSteinPapierScene()
    {
        Toasts();
        NetworkManager manager = Add<NetworkManager>("NetworkManager");
        // The player object carries a NetworkIdentity and is kept out as a prefab for
        // NetworkManager to instantiate once per spawned player.
        manager.playerPrefab = Add<Player>("Player").gameObject;
        manager.playerPrefab.AddComponent<NetworkIdentity>();
        Engine.Prefab(manager.playerPrefab);
        LanguageReader reader = Add<LanguageReader>("LanguageReader");
        reader.Files = new[] { English() };
        reader.gameObject.AddComponent<LoadLanguage>();
        GameSceneUi ui = Add<GameSceneUi>("GameSceneUi");
        ui.manager = manager;
        MatchHandler matches = Add<MatchHandler>("MatchHandler");
        matches.manager = manager;
        matches.Buttons = new List<Transform>();
        matches.ButtonPrefab = ButtonPrefab().gameObject;
        SchereSteinPapier game = Add<SchereSteinPapier>("SchereSteinPapier");
        // SchereSteinPapier and PlayerManager also carry a NetworkIdentity, so NetworkManager
        // treats them as scene network objects and numbers and activates them when it connects.
        game.gameObject.AddComponent<NetworkIdentity>();
        PlayerManager players = Add<PlayerManager>("PlayerManager");
        players.gameObject.AddComponent<NetworkIdentity>();

        GameObject list = Make("MatchList");
        Add<TextMeshProUGUI>("s_availablematches", list.transform);
        Button("refresh_button", list.transform, matches.RefreshList, "Refresh");
        matches.ContentContainer = Make("ContentContainer", list.transform).transform;
        GameObject create = Make("CreateMatch");
        Add<TextMeshProUGUI>("c_creatematch_text", create.transform);
        Add<TextMeshProUGUI>("c_matchname", create.transform);
        matches.MatchName = Add<TextMeshProUGUI>("MatchName", create.transform);
        matches.MatchPasswort = Add<TextMeshProUGUI>("MatchPasswort", create.transform);
        ui.MatchErstellenButton = Button("c_creatematch_button", create.transform, matches.CreateMatch).gameObject;
        // c_creatematch_button has no label child; its text component sits on the button's own
        // object.
        ui.MatchErstellenButton.AddComponent<TextMeshProUGUI>();

        GameObject connected = Make("ConnectedPlayer");
        Make("Frame", connected.transform);
        Make("Icon", connected.transform);
        Add<TextMeshProUGUI>("Name", connected.transform);
        game.Result = Add<TextMeshProUGUI>("Result");
        game.ImageA = Add<Image>("ImageA");
        game.ImageB = Add<Image>("ImageB");
        // Each Animator sits on the image it drives.
        game.YouAnimator = game.ImageA.gameObject.AddComponent<Animator>();
        game.HeAnimator = game.ImageB.gameObject.AddComponent<Animator>();
        game.HideA = Make("HideA").transform;
        game.HideB = Make("HideB").transform;
        players.Du = Add<TextMeshProUGUI>("Du");
        players.Gegner = Add<TextMeshProUGUI>("Gegner");
        // The three hand buttons double as ButtonsToDisable, and their taps pass 1 to 3 to SetSSP.
        game.ButtonsToDisable = Hands(game.SetSSP);
        game.Possibilities = new List<Sprite>();
        // Possibilities starts with None at index 0, so indices 1 to 3 line up with Rock, Paper
        // and Scissors as the hand buttons number them.
        foreach (string hand in new[] { "None", "Rock", "Paper", "Scissors" })
        {
            game.Possibilities.Add(new Sprite { name = hand });
        }
        // One cross button fills both GameSceneUi's LeaveMatchCross and MatchHandler's LeaveMatch,
        // and it calls GameSceneUi.LeaveGame.
        ui.LeaveMatchCross = matches.LeaveMatch = Button("LeaveMatchCross", null, ui.LeaveGame, "X").gameObject;
        // UIElements collects 15 objects. They are the match list and create panels, the two texts
        // made only here, the connected-player panel, the game's result, images and covers, both
        // name texts, and the three hand buttons.
        ui.UIElements = new[] { list, create, Add<TextMeshProUGUI>("cp_versus").gameObject, Add<TextMeshProUGUI>("r_round").gameObject, connected,
            game.Result.gameObject, game.ImageA.gameObject, game.ImageB.gameObject, game.HideA.gameObject, game.HideB.gameObject,
            players.Du.gameObject, players.Gegner.gameObject, game.ButtonsToDisable[0].gameObject, game.ButtonsToDisable[1].gameObject, game.ButtonsToDisable[2].gameObject };
        // The match objects stay inactive until NetworkManager's Connect activates them on
        // StartHost or StartClient.
        game.gameObject.SetActive(false);
        players.gameObject.SetActive(false);
    }
}
