/*
 * One row of the top players list: a player with value, or show-more marker.
 */
using Privelia;

public class LeagueTopPlayersData {

	public Player player;

	public float amount;

	public bool isShowMoreButton = false;
	public bool showDecimal = false;

}
