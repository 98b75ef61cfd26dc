/*
 * Each updateCount call adds one to a counter and shows it. ActivateSwoosh plays a short slide and
 * fade of the swoosh graphic, then hides it.
 */
using UnityEngine;
using TMPro;

public class YouthRarityCell : MonoBehaviour
{
    public GameObject buttonGraphics;
    public GameObject overlay;
    public TextMeshProUGUI count;
    public TextMeshProUGUI rarityTypeText;
    public GameObject theSwoosh;
    public int countInt = 0;

    public void updateCount(){
        countInt++;
        count.text = countInt + "";
    }

    public void ActivateSwoosh(){
        theSwoosh.SetActive(true);
        LeanTween.alphaCanvas(theSwoosh.GetComponent<CanvasGroup>(), 0f, 0.3f);

        LeanTween.moveLocalX(theSwoosh, 100f, 0.4f).setEase(LeanTweenType.easeOutCirc);
        // At 0.5 seconds, after the 0.4 second move ends, the swoosh snaps back to -100 and alpha
        // 0.3 and is deactivated. The next call starts from that state.
        LeanTween.moveLocalX(theSwoosh, -100f, 0f).setDelay(0.5f);
        LeanTween.alphaCanvas(theSwoosh.GetComponent<CanvasGroup>(), 0.3f, 0f).setDelay(0.5f).onComplete = ()=>{
            theSwoosh.SetActive(false);
        };
        

    }

    
}
