/*
 * Lets the user pick a server environment and then moves on to login. The slide wires each of its
 * four buttons when it is shown. Each button sets the matching domain in Config and starts the
 * same coroutine. That coroutine resets the API manager's domain, waits a tenth of a second and
 * opens the login page.
 */
using UnityEngine;
using System.Collections;

public class ServerSelect_Slide : Slide
{
    public MainButton Live, Dev, Test, Local;

    private void Awake() 
    {
        PageManager.Instance.RemoveConnectingText();    
    }

    protected override void OnShow()
    {
        Live.ButtonClick = () => {
            Config.SetDomain(Config.SERVER_SELECT.LIVE);
            StartCoroutine(StartAppNow());
        };

        Dev.ButtonClick = () => {
            Config.SetDomain(Config.SERVER_SELECT.DEV);
            StartCoroutine(StartAppNow());
        };

        Test.ButtonClick = () => {
            Config.SetDomain(Config.SERVER_SELECT.TEST);
            StartCoroutine(StartAppNow());
        };

        Local.ButtonClick = () => {
            Config.SetDomain(Config.SERVER_SELECT.LOCAL);
            StartCoroutine(StartAppNow());
        };
    }

    IEnumerator StartAppNow()
    {
        // Each button handler calls this after Config.SetDomain, so the reset always follows the
        // newly chosen server.
        APICallManager.Instance.ResetDOMAIN();
        yield return new WaitForSeconds(0.1f);
        AppManager.Instance.GoToLoginPage();
    }

}
