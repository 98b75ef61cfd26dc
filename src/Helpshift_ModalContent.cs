/*
 * Support menu with localized labels. Each button opens a help-center page in the browser, chosen
 * by Config.GAME: one page for PRIVELIA_SOCCER and another for every other game. Close only hides
 * the modal.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

public class Helpshift_ModalContent : MonoBehaviour
{
    public TextMeshProUGUI header;
    public MainButton guilde;
    public MainButton question;
    public MainButton bug;
    public MainButton payment;
    public MainButton close;

    public void SetContent()
    {
        header.text = ScriptLocalization.Get("Game/What are you looking for");
        guilde.SetLabel(ScriptLocalization.Get("Game/User Guide"));
        // The guide and question buttons open the same page for a given game.
        guilde.ButtonClick = delegate {
            if (Config.GAME == TGGAME.PRIVELIA_SOCCER)
                Application.OpenURL("https://support.example/a/pro-11/");
            else
                Application.OpenURL("https://support.example/a/wsm/");
        };
        question.SetLabel(ScriptLocalization.Get("Game/Ask us a question"));
        question.ButtonClick = delegate {
            if (Config.GAME == TGGAME.PRIVELIA_SOCCER)
                Application.OpenURL("https://support.example/a/pro-11/");
            else
                Application.OpenURL("https://support.example/a/wsm/");
        };
        
        bug.SetLabel(ScriptLocalization.Get("Game/Report a bug"));
        // The bug and payment buttons open that game's page with the contact query parameter
        // added, rather than its plain page.
        bug.ButtonClick = delegate {
            if(Config.GAME == TGGAME.PRIVELIA_SOCCER)
                Application.OpenURL("https://support.example/a/pro-11/?contact=1");
            else
                Application.OpenURL("https://support.example/a/wsm/?contact=1");

        };
        payment.SetLabel(ScriptLocalization.Get("Game/Problems with payment"));
        payment.ButtonClick = delegate
        {
            if (Config.GAME == TGGAME.PRIVELIA_SOCCER)
                Application.OpenURL("https://support.example/a/pro-11/?contact=1");
            else
                Application.OpenURL("https://support.example/a/wsm/?contact=1");
        };

        close.ButtonClick = delegate {
            Modal.Instance.Hide();
        };
    }
}
