/*
 * Makes a hidden sparkle flash on repeat at random times. Each flash grows it to a random scale,
 * turns it to a random Z angle, then shrinks it back to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shine : MonoBehaviour {

	private bool Blitz;


	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3 (0, 0, 0);

		// Both ranges use the int overload of Random.Range, whose upper bound is excluded. The
		// first flash comes after 1 to 4 s, and the next ones repeat every 5 to 9 s.
		InvokeRepeating ("StartShine", Random.Range (1, 5), Random.Range (5, 10));
	}

	void StartShine(){
		if (!Blitz) {
			float random = Random.Range (0.4f, 1f);
			int   randomDeg = Random.Range (-30, 30);
			LeanTween.scale (gameObject, new Vector3 (random, random, random), 0.3f);
			LeanTween.rotateLocal (gameObject, new Vector3(0, 0, randomDeg), 0.5f);
			LeanTween.scale (gameObject, new Vector3 (0, 0, 0), 0.3f).setDelay(0.3f);
				
		} else {
            // This branch makes a smaller, quicker flash: scale 0.1 to 0.5, reached in 0.09 s and
            // shrunk away after 0.1 s.
            float random = Random.Range(0.1f, 0.5f);
            int   randomDeg = Random.Range(-30, 30);
            LeanTween.scale(gameObject, new Vector3(random, random, random), 0.09f);
            LeanTween.rotateLocal(gameObject, new Vector3(0, 0, randomDeg), 0.5f);
            LeanTween.scale(gameObject, new Vector3(0, 0, 0), 0.3f).setDelay(0.1f);
        }
	}
    
}
