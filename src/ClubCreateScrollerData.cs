/// <summary>
/// One club row of the club lists fed by ClubCreateScrollerFiller.
/// </summary>
public class ClubCreateScrollerData
{
    public string clubName;
    public Privelia.Franchise clubInfo;
}
