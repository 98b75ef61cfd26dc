/*
 * Profiles shown together in one row of the invite scroller.
 */
using System.Collections.Generic;

public class InviteFriendsCellData
{
    public List<InviteFriendsProfileInfo> profiles = new List<InviteFriendsProfileInfo>();
}
