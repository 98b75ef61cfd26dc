/*
 * Shows a team's recent results as a row of cloned W, D or L prefabs under the child named "Form",
 * either on Start from formString or when SetForm or ShowForm is called.
 */
using UnityEngine;
using UnityEngine.UI; 

public class TeamForm : MonoBehaviour {

	public Transform w;
	public Transform d;
	public Transform l;

	public bool loadOnStart = false;

	public string formString = string.Empty;

	public int limit = 10;

	// Use this for initialization
	void Start () {

		if (loadOnStart) {
			ShowForm (formString);
		}
	}

	public void SetForm(string form, int limit) {

		this.limit = limit;

		ShowForm (form);
	}

	public void ShowForm(string form) {

		form = form.ToUpper ();

		Transform t = this.transform.Find ("Form");

		clearTransform (t);

		int start = form.Length - this.limit;
		if (start < 0)
			start = 0;

		float div = (float)(form.Length - start - 1);

		for (int i = start; i < form.Length; i++) {

			Transform o = GetElem(form[i]);
			if (o == null)
				continue;

			Transform p = Instantiate (o);
			UtilityFunctions.SetGameObjectParent(p, t);
			// Alpha ramps from 0.25 for the oldest shown result to 1 for the newest. Example:
			// "WWDLW" with limit 3 gives start 2 and div 2, so the alphas are 0.25, 0.625 and 1; a
			// single shown result gets 1.
			SetElemSprite (p, form [i], div > 0f ? (((float)(i - start) / div) * 0.75f) + 0.25f : 1f);
		}
	}

	public void clearTransform(Transform f){
		f.Clear();
	}


	void SetElemSprite(Transform tf, char type, float alpha) {
		Image i = tf.GetComponent<Image> ();
		if (i != null)
			i.color = new Color (255, 255, 255, alpha);
	}

	Transform GetElem(char type) {
		if (type.Equals ('D'))
			return d;
		if (type.Equals('L'))
			return l;

		return w;
	}
}
