/*
 * Supplies the localized title for the transfer page from a fixed localization key.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
public class Transfer_Page : TalbeTo
{
		public override string GetPageName(){
				return ScriptLocalization.Get("Players/Transfer/Transfer");
		}
}
