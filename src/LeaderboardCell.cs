using UnityEngine;

/// <summary>
/// The parts of a leaderboard row that LeaderboardTable fills.
/// </summary>
public class LeaderboardCell : MonoBehaviour {
	public GameObject rank;
	public GameObject picture;
	public GameObject name;
	public GameObject score;
	public GameObject background;
}
