/*
 * Marks a settings row with the TypeOfSettings entry it stands for, chosen per instance through
 * rowSettingsType.
 */
using UnityEngine;

public class GameSettingsType : MonoBehaviour {

	public enum TypeOfSettings {
		Language 	= 	1,
		Sound 		= 	2,
		Privelia 		= 	3,
		Google 		= 	4,
		CloseRestart= 	5,
		Email		= 	6,
		Facebook	=	7,
		Rate		=	8,
		Follow		=	9,
		RewardFMU	=   10,
		RewardTM	=	11,
		RewardWSM	=	12,
		RewardFB	=	13,
		PrivacyTos	=   14
	}

	public TypeOfSettings rowSettingsType;
}
