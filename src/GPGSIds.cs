/// <summary>
/// Holds string identifiers for achievements and a leaderboard; SchereSteinPapier passes the won,
/// lost, five-in-a-row and ten-in-a-row ones to Social.ReportProgress as its win streak reaches
/// matching values.
/// </summary>
public static class GPGSIds
{
    public const string achievement_what_is_your_name = "ACHIEVEMENT_ID_WHAT_IS_YOUR_NAME";
    public const string leaderboard_gamesleaderboard = "LEADERBOARD_ID_GAMESLEADERBOARD";
    public const string achievement_you_won = "ACHIEVEMENT_ID_YOU_WON";
    public const string achievement_ten_in_a_row = "ACHIEVEMENT_ID_TEN_IN_A_ROW";
    public const string achievement_you_lost = "ACHIEVEMENT_ID_YOU_LOST";
    public const string achievement_game_started_the_first_time = "ACHIEVEMENT_ID_GAME_STARTED_THE_FIRST_TIME";
    public const string achievement_five_in_a_row = "ACHIEVEMENT_ID_FIVE_IN_A_ROW";
}
