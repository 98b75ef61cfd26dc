/*
 * Plays the booster pack opening sequence each time the object is enabled. OnEnable hides the pack
 * and sparkles, scales the pack in and turns on tier effects. When youthMainObject is set, tween
 * completion callbacks and timed Invoke calls chain through bulges, shake, sparkles and tears to a
 * flash whose end hides the pack, turns off the camera and calls Youth_Slide.SpawnPlayerCard2D.
 * Without it, OnEnable only scales the pack in. indexNumber is shared by the single TearEnabler
 * call and the repeating one.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterPackController : MonoBehaviour
{
    /// <summary>
    /// Scaled, pushed along local Z and shaken together; bone_002's tween drives the first chain
    /// step and bone_003's the second.
    /// </summary>
    public GameObject bone_001, bone_002, bone_003;
    
    public GameObject cardPackItems, cardPackEffectItems;
    public Camera boosterPackCamera;
    public GameObject[] tierEffects;
    public GameObject[] tearArray;
    /// <summary>
    /// Next tearArray index to activate; starts at 0 and is only ever increased, by TearEnabler.
    /// </summary>
    int indexNumber = 0;
    /// <summary>
    /// Optional; when set it supplies the tier, enables the full chain and receives the final spawn
    /// call.
    /// </summary>
    public GameObject youthMainObject;

    [Header("Effects")]
    public RectTransform flashEffect_01;
    public RectTransform sparkles_01, sparkles_02, sparkles_03, sparkles_04;
    public GameObject effectsObj, glow, glowOver, cardParticles;

    void OnEnable()
    {
        cardPackItems.transform.localScale = Vector3.zero;
        flashEffect_01.transform.localScale = Vector3.zero;

        sparkles_01.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        sparkles_02.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        sparkles_03.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        sparkles_04.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        sparkles_01.transform.localScale = Vector3.one;
        sparkles_02.transform.localScale = Vector3.one;
        sparkles_03.transform.localScale = Vector3.one;
        sparkles_04.transform.localScale = Vector3.one;
        ShowBooster();

        BoosterPackIntensity();
    }
    int intensity;
    void BoosterPackIntensity()
    {
        if (youthMainObject != null)
        {
            intensity = youthMainObject.GetComponent<Youth_Slide>().tierChosen;
            
        }
        else
        {
            intensity = 1;
        }
        // The bound is inclusive, so intensity + 1 effects turn on: tierChosen 2 enables indices
        // 0, 1 and 2, and tierEffects must hold at least that many.
        for (int i = 0; i <= intensity; i++)
        {
            tierEffects[i].SetActive(true);
        }
    }
    void ShowBooster()
    {
        if (youthMainObject != null)
        {
            // Only this path chains on to CardBulge01 after the 0.8 s scale-in.
            LeanTween.scale(cardPackItems, new Vector3(0.8f, 0.8f, 0.8f), 0.8f).setEase(LeanTweenType.easeOutBack).setOnComplete(CardBulge01);
        }
        else
        {
            LeanTween.scale(cardPackItems, new Vector3(0.8f, 0.8f, 0.8f), 0.8f).setEase(LeanTweenType.easeOutElastic);
        }
    }

    public void CardBulge01()
    {
        LeanTween.scale(bone_001, new Vector3(1.15f, 1.15f, 1.15f), .2f).setEase(LeanTweenType.easeOutBack);
        // Only bone_002's tween carries the callback, so CardBulge02 starts when this 0.2 s bulge
        // ends.
        LeanTween.scale(bone_002, new Vector3(1.2f, 1.2f, 1.15f), .2f).setEase(LeanTweenType.easeOutBack).setOnComplete(CardBulge02);
        LeanTween.scale(bone_003, new Vector3(1.15f, 1.15f, 1.15f), .2f).setEase(LeanTweenType.easeOutBack);

        LeanTween.moveLocalZ(bone_001, -3.4f, 0.1f);
        LeanTween.moveLocalZ(bone_003, 2f, 0.1f);
    }
    void CardBulge02()
    {
        LeanTween.scale(bone_001, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(bone_002, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutBack);
        LeanTween.scale(bone_003, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutBack).setOnComplete(StartEffects);

        LeanTween.moveLocalZ(bone_001, -2.967659f, 0.1f);
        LeanTween.moveLocalZ(bone_003, 1.916507f, 0.1f);
        // From here IntenseStartEffects runs at 0.1 s, CardShake at 0.3 s and CardBulge03 at 0.4
        // s; CardShake schedules FlashEffect 0.8 s later, so the flash starts about 1.1 s after
        // this call.
        Invoke("CardShake", 0.3f);
        Invoke("IntenseStartEffects", 0.1f);
        Invoke("CardBulge03", 0.4f);
        // Shows the first tear right away; StartEffects later repeats this every 0.1 s for the
        // rest.
        TearEnabler();
    }
    void CardBulge03()
    {
        LeanTween.scale(bone_001, new Vector3(1.15f, 1.15f, 1.15f), .2f);
        LeanTween.scale(bone_002, new Vector3(1.2f, 1.2f, 1.2f), .2f);
        LeanTween.scale(bone_003, new Vector3(1.15f, 1.15f, 1.09f), .2f);

        LeanTween.moveLocalZ(bone_001, -3.4f, 0.1f);
        LeanTween.moveLocalZ(bone_003, 2f, 0.1f);
    }
    void CardShake()
    {
        LeanTween.moveLocalY(bone_001, 0.1f, 0.05f).setLoopPingPong(20);
        LeanTween.moveLocalY(bone_002, 0.1f, 0.05f).setLoopPingPong(20);
        LeanTween.moveLocalY(bone_003, 0.1f, 0.05f).setLoopPingPong(20);

        Invoke("FlashEffect", 0.8f);
    }
    void IntenseStartEffects()
    {
        LeanTween.scale(sparkles_01, new Vector3(2f, 2f, 2f), 1.2f);
        LeanTween.scale(sparkles_02, new Vector3(3f, 3f, 3f), 1.1f);
        LeanTween.scale(sparkles_03, new Vector3(2.7f, 2.7f, 2.7f), 1.1f);
        LeanTween.scale(sparkles_03, new Vector3(2.4f, 2.4f, 2.4f), 1.2f);

        LeanTween.scale(glow, new Vector3(1300f, 1300f, 1300f), 1.2f);
        LeanTween.scale(glowOver, new Vector3(900f, 900f, 900f), 1.2f);
    }
    void FlashEffect()
    {
        // The 0.05 s burst to scale 7 ends the sequence through HideCardPack, while the shrink
        // below waits out that same 0.05 s.
        LeanTween.scale(flashEffect_01, new Vector2(7f, 7f), 0.05f).setOnComplete(HideCardPack);
        LeanTween.rotateZ(flashEffect_01.gameObject, 180f, 1.0f);
        LeanTween.scale(flashEffect_01, new Vector2(0f, 0f), 0.8f).setDelay(0.05f);
    }

    void StartEffects()
    {
        // One ping-pong loop fades all four sparkles from alpha 0 to 1 and back, about 1 s in all.
        LeanTween.value(sparkles_01.gameObject, alphaValueCallback, 0f, 1f, 0.5f).setLoopPingPong(1);
        LeanTween.scale(sparkles_01, new Vector3(1.4f, 1.4f, 1.4f), 1.2f);
        LeanTween.scale(sparkles_02, new Vector3(2f, 2f, 2f), 1.1f);
        LeanTween.scale(sparkles_03, new Vector3(1.7f, 1.7f, 1.7f), 1.1f);
        LeanTween.scale(sparkles_03, new Vector3(1.4f, 1.4f, 1.4f), 1.2f);
        // Example with three tears: index 0 was shown by CardBulge02, these calls show 1 and 2,
        // and the call at index 3 cancels the repeat.
        InvokeRepeating("TearEnabler", 0f, 0.1f);
    }

    void alphaValueCallback(float val)
    {
        sparkles_01.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, val);
        sparkles_02.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, val);
        sparkles_03.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, val);
        sparkles_04.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, val);
    }

    void TearEnabler()
    {
        if (indexNumber <= tearArray.Length)
        {
            // At the array length every tear is shown, so the repeat is stopped instead of
            // indexing past the end.
            if (indexNumber == tearArray.Length)
            {
                CancelInvoke("TearEnabler");
            }
            else
            {
                tearArray[indexNumber].SetActive(true);
                indexNumber++;
            }
        }
    }
    void HideCardPack()
    {
        LeanTween.scale(cardPackItems, Vector3.zero, 0.3f);
        LeanTween.scale(cardPackEffectItems,  Vector3.zero, 0.3f);
        boosterPackCamera.gameObject.SetActive(false);
        if (youthMainObject != null)
        {
            youthMainObject.GetComponent<Youth_Slide>().SpawnPlayerCard2D();
        }
    }

}
