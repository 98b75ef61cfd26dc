/*
 * Edits one part of a player's kit: shirt, shorts or socks. SetPanel stores the player, its 3D
 * model, the pattern list and the start index. It applies the part's three current colors, sets
 * labels and the starting pattern, and wires the buttons. The pattern arrows cycle through the
 * list, and the color buttons open a color picker that reports back through ReturnColor. Each
 * change is written into the player's kit and the model is redrawn.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using System.Linq;

public class KitSelectonPanel : MonoBehaviour {

	[Header ("Pattern Selector")]
	public TextMeshProUGUI patternsT;
	public MainButton patternsRight;
	public MainButton patternsLeft;
	
	[Header ("Color Texts")]
	public TextMeshProUGUI color1Text;
	public TextMeshProUGUI color2Text;
	public TextMeshProUGUI color3Text;
	
	[Header ("Color Pallet Buttons")]
	public MainButton color1PalletButton;
	public MainButton color2PalletButton;
	public MainButton color3PalletButton;
	public Image color1Pallet;
	public Image color2Pallet;
	public Image color3Pallet;	
	
	[Header ("Polo Neck")]
	public TextMeshProUGUI poloNeckText;
	public GameObject poloNeckObj;
	public Toggle poloNeckToggle;
	
	private int _index;
	private Privelia.Player _p;
	private PlayerModel _pMod;
	private List<string> _patterns;

	public enum KIT_PANEL_TYPE
	{
		SHIRT,
		SHORTS,
		SOCKS,
	}
	private KIT_PANEL_TYPE _type;
	
	#region public functions
	/// <summary>
	/// These public values mirror the panel's current pattern and three colors for other code to
	/// read.
	/// </summary>
	public string chosenPattern;
	public string pallet1Color;
	public string pallet2Color;
	public string pallet3Color;
	
	public void SetPanel (KIT_PANEL_TYPE type, List<string> patterns, Privelia.Player p, PlayerModel pMod, int patIndex)
	{
		
		// The fields are set before the ReturnColor calls below, because ReturnColor reads _type,
		// _p and _pMod.
		_index=patIndex;
		_type = type;
		_p = p;
		_pMod = pMod;
		_patterns = patterns;
		
		switch (type) {
		case KIT_PANEL_TYPE.SHIRT:
			// Applying the existing colors through ReturnColor writes the same values back but
			// fills the swatches and pallet strings and redraws the model.
			ReturnColor (p.appearance.kit.shirt_color_1, 1);
			ReturnColor (p.appearance.kit.shirt_color_2, 2);
			ReturnColor (p.appearance.kit.shirt_color_3, 3);
			break;
		case KIT_PANEL_TYPE.SHORTS:
			ReturnColor (p.appearance.kit.shorts_color_1, 1);
			ReturnColor (p.appearance.kit.shorts_color_2, 2);
			ReturnColor (p.appearance.kit.shorts_color_3, 3);
			// The polo neck option is hidden for shorts and socks; only a shirt panel leaves it as
			// it is.
			poloNeckObj.SetActive (false);
			break;
		case KIT_PANEL_TYPE.SOCKS:
			ReturnColor (p.appearance.kit.socks_color_1, 1);
			ReturnColor (p.appearance.kit.socks_color_2, 2);
			ReturnColor (p.appearance.kit.socks_color_3, 3);
			poloNeckObj.SetActive (false);
			break;
		default:
			break;
		}
		
		patternsT.text = "Pattern " + (_index + 1);
		color1Text.text = "Color 1";
		color2Text.text = "Color 2";
		color3Text.text = "Color 3";
		
		// The first pattern is used when the entry at the start index is null.
		if(_patterns.ElementAt(_index)!=null){
			chosenPattern=_patterns[_index];
		}else{
			Debug.Log("PAT NOT FOUND IN LIST"+_index);
			chosenPattern=_patterns[0];
		}
		
		
		// The index wraps around the list. With 4 patterns, right from index 3 goes to 0 and left
		// from 0 goes to 3; the label shows index + 1.
		patternsRight.ButtonClick = delegate {
			_index++;
			if (_index > (_patterns.Count - 1)) {
				_index = 0;
			}
			patternsT.text = "Pattern " + (_index + 1);
			OnPatternChange ();
		};

		patternsLeft.ButtonClick = delegate {
			_index--;
			if (_index < 0) {
				_index = _patterns.Count-1;
			}
			patternsT.text = "Pattern " + (_index + 1);
			OnPatternChange ();
		};
		
		color1PalletButton.ButtonClick = delegate {
			// The picker receives ReturnColor as its callback along with the current swatch color,
			// the pallet number, the panel type and the player.
			ConfigManager.Instance.modalConfig.PopColorPickerModal (ReturnColor, color1Pallet.color, 1, type, p);
		};
		
		color2PalletButton.ButtonClick = delegate {
			ConfigManager.Instance.modalConfig.PopColorPickerModal (ReturnColor, color2Pallet.color, 2, type, p);
		};
		
		color3PalletButton.ButtonClick = delegate {
			ConfigManager.Instance.modalConfig.PopColorPickerModal (ReturnColor, color3Pallet.color, 3, type, p);
		};
		
	}
	#endregion
	
	#region private functions
	void PoloToggled(bool selected){
		OnPoloChange(selected);
	}
	
	/// <summary>
	/// Sets the polo collar on the player's kit and redraws the model in full view.
	/// </summary>
	private void OnPoloChange(bool polo){
		_p.appearance.kit.polo_collar = polo;
		_pMod.GetComponent<PlayerModel>().SetPlayer3DCard(_p, PlayerModel.ViewModes.FULL);
	}
	
	/// <summary>
	/// The pattern at the current index becomes chosenPattern and is written to the kit field for
	/// this panel's part before the model is redrawn.
	/// </summary>
	private void OnPatternChange ()
	{
		switch (_type) {
		case KIT_PANEL_TYPE.SHIRT:
			chosenPattern=_patterns[_index];
			_p.appearance.kit.shirt_pattern = chosenPattern;
			break;
		case KIT_PANEL_TYPE.SHORTS:
			chosenPattern=_patterns[_index];
			_p.appearance.kit.shorts_pattern = chosenPattern;
			break;
		case KIT_PANEL_TYPE.SOCKS:
			chosenPattern=_patterns[_index];
			_p.appearance.kit.socks_pattern = chosenPattern;
			break;
		default:
			break;
		}
		Debug.Log ("PATTERN : " + chosenPattern);
		_pMod.GetComponent<PlayerModel>().SetPlayer3DCard(_p, PlayerModel.ViewModes.FULL);
	}
	
	/// <summary>
	/// Pallet numbers 1 to 3 set the kit color of this panel's part, the matching public pallet
	/// string and the swatch image. Any other number changes nothing but the model is still
	/// redrawn.
	/// </summary>
	public void ReturnColor (string colorHex, int palletNum)
	{
		
		switch (palletNum) {
		case 1:
			switch (_type) {
			case KIT_PANEL_TYPE.SHIRT:
				_p.appearance.kit.shirt_color_1 = colorHex;
				break;
			case KIT_PANEL_TYPE.SHORTS:
				_p.appearance.kit.shorts_color_1 = colorHex;
				break;
			case KIT_PANEL_TYPE.SOCKS:
				_p.appearance.kit.socks_color_1 = colorHex;
				break;
			default:
				break;
			}
			pallet1Color = colorHex;
			color1Pallet.color = UtilityFunctions.HexToColor(colorHex);
			break;
		case 2:
			switch (_type) {
			case KIT_PANEL_TYPE.SHIRT:
				_p.appearance.kit.shirt_color_2 = colorHex;
				break;
			case KIT_PANEL_TYPE.SHORTS:
				_p.appearance.kit.shorts_color_2 = colorHex;
				break;
			case KIT_PANEL_TYPE.SOCKS:
				_p.appearance.kit.socks_color_2 = colorHex;
				break;
			default:
				break;
			}
			pallet2Color = colorHex;
			color2Pallet.color = UtilityFunctions.HexToColor(colorHex);
			break;
		case 3:
			switch (_type) {
			case KIT_PANEL_TYPE.SHIRT:
				_p.appearance.kit.shirt_color_3 = colorHex;
				break;
			case KIT_PANEL_TYPE.SHORTS:
				_p.appearance.kit.shorts_color_3 = colorHex;
				break;
			case KIT_PANEL_TYPE.SOCKS:
				_p.appearance.kit.socks_color_3 = colorHex;
				break;
			default:
				break;
			}
			pallet3Color = colorHex;
			color3Pallet.color = UtilityFunctions.HexToColor(colorHex);
			break;
		default:
			break;
		}
		
		_pMod.GetComponent<PlayerModel>().SetPlayer3DCard(_p, PlayerModel.ViewModes.FULL);
	}
	#endregion
}
