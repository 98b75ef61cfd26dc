/*
 * Inbox page named with the localized inbox title; its constants are the option keys shared by the
 * inbox and compose slides.
 */
using UnityEngine;
using I2.Loc;

public class Inbox_Page : TalbeTo
{
	public const string OPTS_PLAYER_ID = "player_id";
	public const string OPTS_CLUB_ID = "club_id";
	public const string OPTS_CLUB_NAME = "club_name";

    public override string GetPageName ()
    {
        return ScriptLocalization.Get("Users/Inbox/Inbox");
    }
}
