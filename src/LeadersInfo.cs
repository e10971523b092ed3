/// <summary>
/// One leaderboard row as the Quaravel answer gives it; LeaderboardTable and QuaravelWinScreen fill it.
/// </summary>
public class LeadersInfo {
	public string rank;
	public string identifier;
	public string nickname;
	public string score;
	public string date;
}
