/*
 * Reveals and animates the rarity cell for each drawn card. AssignValues copies three rarity
 * indices from the nearest parent Youth_Slide. Each ProcessCard method then uses its index to fade
 * in that cell's button graphics and label, update its count, play its swoosh, punch-scale it and
 * tint the matching background image. One rarity index addresses rarityCells, backGroundImages and
 * colorsForButtons, so all three must share the same order and cover every index used.
 * AssignValues must run before ProcessCard1–3, otherwise they use whatever the fields already
 * hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class RarityYouth : MonoBehaviour {

	public int cardRarity1;
	public int cardRarity2;
	public int cardRarity3;

    public GameObject[] rarityCells;
	public UnityEngine.UI.Image[] backGroundImages;
	public UnityEngine.UI.Image[] buttonColorToChange;

	/// <summary>
	/// Ordered by rarity index, 0 Junk through 6 Unique, so valid rarities are 0–6.
	/// </summary>
	Color[] colorsForButtons = { 
		UtilityFunctions.HexToColor("3a3a3a", 153),	//Junk
		UtilityFunctions.HexToColor("63c81e", 69), 	//Common
		UtilityFunctions.HexToColor("9b5918", 112),	//Uncommon
		UtilityFunctions.HexToColor("898989", 138),	//Rare
		UtilityFunctions.HexToColor("d7a73b", 128), 	//Epic
		UtilityFunctions.HexToColor("fc0202", 112),	//Legendary
		UtilityFunctions.HexToColor("662d93", 128)	//Unique
	    };

	public void AssignValues () {
		// These are copies taken at call time, so later changes on Youth_Slide are not seen until
		// AssignValues runs again.
		cardRarity1 = GetComponentInParent<Youth_Slide>().card1Rarity;
		cardRarity2 = GetComponentInParent<Youth_Slide>().card2Rarity;
		cardRarity3 = GetComponentInParent<Youth_Slide>().card3Rarity;
	}

	/// <summary>
	/// Only the background at this index is recoloured; the other backgrounds keep whatever colour
	/// they already had.
	/// </summary>
	void SetRarity(int setThisRarity){
		backGroundImages[setThisRarity].color= colorsForButtons[setThisRarity];
	}


	public void ProcessCard1()  {
	    LeanTween.alphaCanvas(rarityCells[cardRarity1].GetComponent<YouthRarityCell>().buttonGraphics.GetComponent<CanvasGroup>(), 1f, .2f);
		LeanTween.alphaCanvas(rarityCells[cardRarity1].GetComponent<YouthRarityCell>().rarityTypeText.GetComponent<CanvasGroup>(), 1f, .2f);

		rarityCells[cardRarity1].GetComponent<YouthRarityCell>().updateCount();
		rarityCells[cardRarity1].GetComponent<YouthRarityCell>().ActivateSwoosh();

		// The punch ease drives the scale tween toward 0.4 over 0.6 seconds, giving the cell a
		// bounce.
		LeanTween.scale(rarityCells[cardRarity1].gameObject, new Vector3(.4f, .4f, .4f), .6f).setEase(LeanTweenType.punch);
		SetRarity (cardRarity1);

	}

	public void ProcessCard2() {
		LeanTween.alphaCanvas(rarityCells[cardRarity2].GetComponent<YouthRarityCell>().buttonGraphics.GetComponent<CanvasGroup>(), 1f, .2f);
		LeanTween.alphaCanvas(rarityCells[cardRarity2].GetComponent<YouthRarityCell>().rarityTypeText.GetComponent<CanvasGroup>(), 1f, .2f);

		rarityCells[cardRarity2].GetComponent<YouthRarityCell>().updateCount();
		rarityCells[cardRarity2].GetComponent<YouthRarityCell>().ActivateSwoosh();

		LeanTween.scale(rarityCells[cardRarity2].gameObject, new Vector3(.4f, .4f, .4f), .6f).setEase(LeanTweenType.punch);
		SetRarity (cardRarity2);

	}

	public void ProcessCard3() {

		LeanTween.alphaCanvas(rarityCells[cardRarity3].GetComponent<YouthRarityCell>().buttonGraphics.GetComponent<CanvasGroup>(), 1f, .2f);
		LeanTween.alphaCanvas(rarityCells[cardRarity3].GetComponent<YouthRarityCell>().rarityTypeText.GetComponent<CanvasGroup>(), 1f, .2f);
		rarityCells[cardRarity3].GetComponent<YouthRarityCell>().updateCount();
		rarityCells[cardRarity3].GetComponent<YouthRarityCell>().ActivateSwoosh();


		LeanTween.scale(rarityCells[cardRarity3].gameObject, new Vector3(.4f, .4f, .4f), .6f).setEase(LeanTweenType.punch);
		SetRarity (cardRarity3);

	}

	/// <summary>
	/// Takes the rarity directly instead of a stored field, skips ActivateSwoosh, and starts the
	/// scale tween before updating the count.
	/// </summary>
	public void ProcessBonusModalCard(int rarity){
		LeanTween.alphaCanvas(rarityCells[rarity].GetComponent<YouthRarityCell>().buttonGraphics.GetComponent<CanvasGroup>(), 1f, .2f);
		LeanTween.alphaCanvas(rarityCells[rarity].GetComponent<YouthRarityCell>().rarityTypeText.GetComponent<CanvasGroup>(), 1f, .2f);

		LeanTween.scale(rarityCells[rarity].gameObject, new Vector3(.4f, .4f, .4f), .6f).setEase(LeanTweenType.punch);

		rarityCells[rarity].GetComponent<YouthRarityCell>().updateCount();
		SetRarity (rarity);
	}






}
