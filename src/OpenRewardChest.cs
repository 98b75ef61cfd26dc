using UnityEngine;

/// <summary>
/// Chest_ handler.
/// </summary>
public class Chest_Handler : MonoBehaviour 
{
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		
	}
}
public class OpenRewardChest : MonoBehaviour 
{


	#region Scene instances

	public AchievementGift_ModalContent achModal;

	#endregion


	#region Monobehaviour functions

	void Start () 
	{
		
	}

	#endregion
	#region Custom functions

	/// <summary>
	/// Clicking this object's collider hands the chest itself to achModal.OpenGift, so that modal
	/// needs to be assigned in the scene before any click.
	/// </summary>
	void OnMouseDown()
	{
		achModal.OpenGift (gameObject);
	}

	#endregion

}
