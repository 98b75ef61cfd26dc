/*
 * Supplies the page title by joining two localized strings with " - ".
 */
using I2.Loc;

public class TransferSelect_Page : TalbeTo
{
    public override string GetPageName()
    {
        return ScriptLocalization.Get("Players/Transfer/Transfer") + " - " + ScriptLocalization.Get("Players/Transfer/Select Player");
    }
}
