/// <summary>
/// Groups string constants for five achievement IDs and two leaderboard IDs, one for sudden death
/// and one for challenge, so callers can refer to them by name.
/// </summary>
public static class GPGSids 
{
    public const string achievement_5 = "YOUR_ACHIEVEMENT_5_ID";

    public const string leaderboard_sudden_death_leaderboard = "YOUR_SUDDEN_DEATH_LEADERBOARD_ID";

    public const string leaderboard_challenge_leaderboard = "YOUR_CHALLENGE_LEADERBOARD_ID";

    public const string achievement_1 = "YOUR_ACHIEVEMENT_1_ID";
    public const string achievement_2 = "YOUR_ACHIEVEMENT_2_ID";
    public const string achievement_3 = "YOUR_ACHIEVEMENT_3_ID";
    public const string achievement_4 = "YOUR_ACHIEVEMENT_4_ID";
}
