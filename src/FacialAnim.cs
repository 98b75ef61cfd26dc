/*
 * Caches the Animator on this object in Start, then each parameterless method fires one named
 * trigger on it so its controller can play the matching facial clip. Every method assumes Start
 * has already run, since the field is null until then.
 */
using UnityEngine;

public class FacialAnim : MonoBehaviour {
	Animator facialAnim;
	void Start () {

		facialAnim = GetComponent<Animator> ();
	}
	





	void facialEyeBlink()
	{
		facialAnim.SetTrigger("eyeBlink");
	}
		
	void facialFocus()
	{
		facialAnim.SetTrigger("Focus");
	}

	void facialLaugh()
	{
		facialAnim.SetTrigger("Laugh");
	}


	void facialRage()
	{
		facialAnim.SetTrigger("Rage");
	}


	void facialSad()
	{
		facialAnim.SetTrigger("Sad");
	}


	void facialSurpise()
	{
		facialAnim.SetTrigger("Surpise");
	}

	void facialAround01()
	{
		facialAnim.SetTrigger("around01");
	}


	void facialAround02()
	{
		facialAnim.SetTrigger("around02");
	}

	void facialAround03()
	{
		facialAnim.SetTrigger("around03");
	}



	void facialAround04()
	{
		facialAnim.SetTrigger("around04");
	}

	void facialAround05()
	{
		facialAnim.SetTrigger("around05");
	}

	void facialOu()
	{
		facialAnim.SetTrigger("Ou");
	}




}
