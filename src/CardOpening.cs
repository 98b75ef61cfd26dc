/*
 * Holds a background and a continue button and can deactivate its own GameObject.
 */
using UnityEngine;

public class CardOpening : MonoBehaviour
{
	public GameObject backGround;

	public GameObject continueButton;

	public void DisableThisObject()
	{
		gameObject.SetActive(value: false);
	}

	public void OnEnable()
	{
	}
}
