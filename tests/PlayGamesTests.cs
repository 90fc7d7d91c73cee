/*
 * Drives the game from scene 0 as Anna through the Game harness. It checks the Play Games sign-in
 * on the splash screen, what the achievement and leaderboard buttons output before and after that
 * sign-in, and the ad banner logged at start.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class PlayGamesTests
{
    [Fact]
    public void SplashSignsInAfterTwoSecondsReportsAndGoes()
    {
        Social.Active = new Local();
        Game.Start(0, "Anna");
        // 1.9 seconds is just short of the two-second sign-in, so the platform must still be
        // Local; the next 0.2 crosses it.
        Game.Run("wait 1.9");
        Assert.IsType<Local>(Social.Active);
        Assert.Contains("You've successfully logged in", Game.Run("wait 0.2"));
        Assert.IsType<PlayGamesPlatform>(Social.Active);
        Assert.False(Game.Active("Splash"));
        Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER", Game.Run("click achievements_button"));

        PlayGamesPlatform.SignInFails = true;
        Game.Start(0, "Anna");
        string output = Game.Run("wait 2.1");
        // The flag is static, so it is cleared before the assert to keep a failing assert from
        // leaving sign-in broken for later tests.
        PlayGamesPlatform.SignInFails = false;
        Assert.Contains("Login failed for some reason", output);
        Assert.False(Game.Active("Splash"));
    }

    [Fact]
    public void LeaderboardCastFailsBeforeSignInAndOpensAfter()
    {
        Social.Active = new Local();
        Game.Start(0, "Anna");
        // Before sign-in Social.Active is still Local, so the leaderboard click surfaces a cast
        // exception while the achievements click prints nothing.
        Assert.Contains("InvalidCastException", Game.Run("click leaderboard_button"));
        Assert.Equal("", Game.Run("click achievements_button"));
        Game.Run("wait 2.1");
        Assert.Contains("Play Games: leaderboard YOUR_LEADERBOARD_ID", Game.Run("click leaderboard_button"));
    }

    [Fact]
    public void AdScriptLoadsAFullWidthBannerAtTheBottom()
    {
        string output = Game.Start(0, "Anna");
        Assert.Contains("MobileAds: initialized, app id YOUR_ADMOB_APP_ID", output);
        Assert.Contains("BannerView: loads banner YOUR_ADMOB_BANNER_UNIT_ID, full width x 50, at the Bottom", output);
    }
}
