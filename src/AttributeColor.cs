/*
 * Maps an attribute value to one of five tier colours from the colour config.
 */
using UnityEngine;

public class AttributeColor : MonoBehaviour
{
	/// <summary>
	/// The tiers are: up to 24 gives tier 1 (negatives included), 25 to 49 tier 2, 50 to 99 tier 3,
	/// 100 to 149 tier 4, and 150 or more tier 5. For example, 75 returns attributeTier3.
	/// </summary>
	public static Color32 ParseAColor(int value)
	{
		Color32 result = new Color32();
		if (value <= 24)
		{
			result = ConfigManager.Instance.colorConfig.attributeTier1;
		}
		else if (value <= 49)
		{
			result = ConfigManager.Instance.colorConfig.attributeTier2;
		}
		else if (value <= 99)
		{
			result = ConfigManager.Instance.colorConfig.attributeTier3;
		}
		else if (value <= 149)
		{
			result = ConfigManager.Instance.colorConfig.attributeTier4;
		}
		else if (value > 149)
		{
			result = ConfigManager.Instance.colorConfig.attributeTier5;
		}
		return result;
	}
}
