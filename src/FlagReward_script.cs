/*
 * Holds inspector references to a chest image and its glow object, with no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagReward_script : MonoBehaviour {
    public Image  chestSprite;
    public GameObject chestGlow;
}
