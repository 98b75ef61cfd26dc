using Privelia;

/// <summary>
/// Holds one list row: a player and stat value, or a show-more marker.
/// </summary>
public class SuperLeagueTopPlayersData {

	public Player player;
	public float amount;
	public bool isShowMoreButton;
	public bool showDecimal;
	public SuperLeagueTopPlayersData()
	{
	}
}
