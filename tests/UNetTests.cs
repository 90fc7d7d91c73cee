/*
 * Tests the match lobby and the rock-paper-scissors round through the Game harness, where a
 * scripted peer creates matches, connects and calls commands. Most tests begin with Lobby, which
 * signs in and opens scene 3. The last two build a component directly to check the winner rule and
 * the language file parser.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.Networking.Match;
using Xunit;

public class UNetTests
{
    /// <summary>
    /// These are Unity's printed form of a Color, appended to result and name lines in the Show
    /// output: green for a win or your own name, red for a loss or the opponent.
    /// </summary>
    private const string Green = "(RGBA(0.00, 1.00, 0.00, 1.00))";
    private const string Red = "(RGBA(1.00, 0.00, 0.00, 1.00))";

    /// <summary>From the menu, signed in to Play Games, with a saved nickname that start_button stores, into scene 3.</summary>
    private static void Lobby()
    {
        Game.Start(0, "Anna");
        Game.Run("wait 2.1", "click start_button", "scene 3");
    }

    [Fact]
    public void LobbyShowsTheLanguageFileThenHidesTheMatch()
    {
        Lobby();
        Assert.Equal("Available matches", Game.Text("s_availablematches"));
        Assert.Equal("Create", Game.Text("c_creatematch_button"));
        // UIElements[2] holds the versus text, which is already filled while its cp_versus panel
        // stays hidden until a match is made.
        Assert.Equal("vs.", Object.FindObjectOfType<GameSceneUi>().UIElements[2].GetComponent<TextMeshProUGUI>().text);
        Assert.False(Game.Active("cp_versus"));
        Game.Run("key Escape");
        Assert.True(Game.Active("Menu"));
    }

    [Fact]
    public void CreateHostsTheMatchWithTheLocalPlayer()
    {
        Lobby();
        // Down makes the matchmaker fail and is static, so it is reset before asserting; a failed
        // create must keep the list shown and spawn no Local player.
        NetworkMatch.Down = true;
        Game.Run("type MatchName Downs", "click c_creatematch_button");
        NetworkMatch.Down = false;
        Assert.Contains("ToastPanel/text: Could not create the match.", Game.Show());
        Assert.True(Game.Active("MatchList"));
        Assert.Null(GameObject.FindWithTag("Local"));

        Game.Run("type MatchName abcde", "click c_creatematch_button");
        Assert.True(Game.Active("cp_versus"));
        Assert.False(Game.Active("MatchList"));
        Player local = GameObject.FindWithTag("Local").GetComponent<Player>();
        Assert.True(local.isServer && local.isClient && local.isLocalPlayer);
    }

    [Fact]
    public void MatchNamesNeedFiveCharactersWithoutTheListedSymbols()
    {
        Lobby();
        // abcd is one character short of five; the other names are long enough but contain a
        // symbol.
        foreach (string name in new[] { "abcd", "abc-de", "Hallo!", "a.b.c" })
        {
            Game.Run("type MatchName " + name, "click c_creatematch_button");
            Assert.Contains("ToastPanel/text: The match must contain at least 5 characters(a-z,A-Z,0-9)", Game.Show());
            Assert.True(Game.Active("MatchList"));
        }
    }

    [Fact]
    public void RefreshListsTheMatchesInPlaceOfTheOldOnes()
    {
        Lobby();
        NetworkMatch matchMaker = new NetworkMatch();
        // Destroys every match already on the matchmaker, so the first refresh starts from an
        // empty list.
        matchMaker.ListMatches(0, 100, "", false, 0, 0, (success, info, matches) => matches.ForEach(m => matchMaker.DestroyMatch(m.networkId, 0, (s, i) => { })));
        Assert.Contains("There were no matches found.", Game.Run("click refresh_button"));
        Game.Run("peer match Listed1", "click refresh_button", "peer match Listed2", "click refresh_button");
        string shown = Game.Show();
        // After two refreshes Listed1 appears once, so a refresh replaces the listed entries
        // instead of adding to them.
        Assert.Single(Regex.Matches(shown, "label: Listed1"));
        Assert.Contains("label: Listed2", shown);
    }

    [Fact]
    public void TappingAListedMatchJoinsItAsClientUnlessItIsFull()
    {
        Lobby();
        Game.Run("peer match Join", "click refresh_button", "click Join");
        Assert.True(Game.Active("cp_versus"));
        // Joining makes this side a client only, with the host's player tagged Remote.
        Assert.False(GameObject.FindWithTag("Local").GetComponent<Player>().isServer);
        Assert.NotNull(GameObject.FindWithTag("Remote"));

        // The test expects a second join of the same match, after leaving it, to fail and the list
        // to stay shown.
        Game.Run("key Escape", "scene 3", "click refresh_button");
        Assert.Contains("Could not join the match.", Game.Run("click Join"));
        Assert.True(Game.Active("MatchList"));
    }

    [Fact]
    public void LeavingDestroysTheMatchMadeOrJoined()
    {
        Lobby();
        Game.Run("type MatchName Made1", "click c_creatematch_button", "click LeaveMatchCross");
        Assert.Contains("ToastPanel/text: Match erfolgreich beendet!", Game.Show());
        Assert.DoesNotContain("label: Made1", Game.Run("click refresh_button", "show"));

        Game.Run("peer match Leave", "click refresh_button", "click Leave", "click LeaveMatchCross");
        Assert.Contains("ToastPanel/text: Match erfolgreich beendet!", Game.Show());
        Assert.True(Game.Active("MatchList"));
        Assert.Null(GameObject.FindWithTag("Local"));
        Assert.Contains("Could not join the match.", Game.Run("click Leave"));
    }

    [Fact]
    public void ARoundAsHostShowsTheResultResetsAndReportsAchievements()
    {
        Lobby();
        // Rock is index 1 and the peer picks 2, so CheckWhoWon gives (1-2+3)%3 = 2, a win for B,
        // and the host sees a loss. Shortly after both picks, the choice is locked and a second
        // tap is refused.
        Game.Run("type MatchName Round", "click c_creatematch_button", "peer connect", "click Rock", "peer call CmdSendIndexLocal 2", "wait 0.02");
        Assert.Contains("Rock takes no tap", Game.Run("click Rock"));
        Game.Run("wait 1.6");
        Assert.Contains("Result: You lost! " + Red, Game.Show());
        // After 3.3 more seconds the round resets to the black prompt and the round counter reads
        // 2.
        Game.Run("wait 3.3", "peer call CmdSendIndexLocal 0");
        Assert.Contains("Result: Please choose... (RGBA(0.00, 0.00, 0.00, 1.00))", Game.Show());
        Assert.Equal("2", Game.Text("r_round"));

        // Peer index 3 against Rock gives (1-3+3)%3 = 1, a host win; five of these in a row earn
        // the five_in_a_row achievement checked below.
        for (int i = 0; i < 5; i++)
        {
            Game.Run("click Rock", "peer call CmdSendIndexLocal 3", "wait 1.6");
            Assert.Contains("Result: You won! " + Green, Game.Show());
            Game.Run("wait 3.3", "peer call CmdSendIndexLocal 0");
        }
        Game.Run("key Escape");
        string achievements = Game.Run("click achievements_button");
        Assert.Contains(GPGSIds.achievement_you_lost, achievements);
        Assert.Contains(GPGSIds.achievement_you_won, achievements);
        Assert.Contains(GPGSIds.achievement_five_in_a_row, achievements);
    }

    [Fact]
    public void ARoundAsClientIsSeenFromThisSide()
    {
        Lobby();
        Game.Run("peer match Client", "click refresh_button", "click Client", "click Rock");
        Assert.Equal(1, GameObject.FindWithTag("Local").GetComponent<Player>().Index);
        // The client is B on index 1, so a synced ChooseA of 2 gives (2-1+3)%3 = 1, a win for A,
        // shown here as a loss.
        Game.Run("peer sync SchereSteinPapier ChooseA 2", "wait 1.6");
        Assert.Contains("Result: You lost! " + Red, Game.Show());
    }

    [Fact]
    public void NamesShowMineInGreenAndTheOtherPlayersByItsCall()
    {
        Lobby();
        Game.Run("type MatchName Names", "click c_creatematch_button", "peer connect", "peer call CmdSendNameL Bob");
        string shown = Game.Show();
        Assert.Contains("Du: Anna " + Green, shown);
        // The opponent slot stays empty in red, while the name sent through CmdSendNameL lands on
        // ConnectedPlayer/Name.
        Assert.Contains("Gegner:  " + Red, shown);
        Assert.Contains("ConnectedPlayer/Name: Bob", shown);
    }

    [Fact]
    public void CheckWhoWonGivesDrawAWinsOrBWins()
    {
        SchereSteinPapier game = new GameObject("SchereSteinPapier").AddComponent<SchereSteinPapier>();
        // CheckWhoWon is private, so it is called through reflection on the instance.
        MethodInfo check = typeof(SchereSteinPapier).GetMethod("CheckWhoWon", BindingFlags.Instance | BindingFlags.NonPublic);
        for (game.ChooseA = 1; game.ChooseA <= 3; game.ChooseA++)
        {
            for (game.ChooseB = 1; game.ChooseB <= 3; game.ChooseB++)
            {
                // The expected value is 0 for a draw, 1 when A wins and 2 when B wins; for example
                // A=1 and B=3 gives (1-3+3)%3 = 1.
                Assert.Equal((game.ChooseA - game.ChooseB + 3) % 3, check.Invoke(game, null));
            }
        }
        game.ChooseB = 0;
        Assert.Equal(-1, check.Invoke(game, null));
    }

    [Fact]
    public void LanguageReaderSkipsLinesWithoutATab()
    {
        LanguageReader reader = new GameObject("LanguageReader").AddComponent<LanguageReader>();
        // Of the four lines, the two with a tab become entries, while the blank line and the
        // tab-less line are skipped.
        reader.Files = new[] { new TextAsset("a\tA\n\nno tab here\nb\tB") { name = "en" } };
        reader.language = "en";
        // The asserts expect the en file's entries even though load gets another name.
        reader.load("other");
        Assert.Equal(2, reader.lang.Count);
        Assert.Equal("B", reader.lang["b"]);
    }
}
