/*
 * Page for composing a message, named with the localized compose title.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class InboxCompose_Page : TalbeTo
{
	public override string GetPageName ()
	{
		return ScriptLocalization.Get ("Users/Inbox/Compose");
	}
}
