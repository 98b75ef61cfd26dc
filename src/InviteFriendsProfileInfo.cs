/// <summary>
/// Friend entry for the invite list, holding an id, a name and a picture url.
/// </summary>
public class InviteFriendsProfileInfo {
    public string id;
    public string name;
    public string picture;
    public bool invite;
}
