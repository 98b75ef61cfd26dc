/*
 * Every 0.3 seconds this hides the shown pool object, shows a random one, pops it up and then
 * shrinks it to nothing.
 */
using UnityEngine;

public class BlitzHolder : MonoBehaviour
{

    public GameObject[] objectpool;
    private int currentIndex = 0;
    private float elapsedTime;
    private float repeaTime = 0.3f;


    public void Blitz()
    {

        //Pick a random object from the pool
        int random = Random.Range(0, objectpool.Length);

        objectpool[currentIndex].SetActive(false);
        // The random pick can equal the current index, and that object is then hidden and shown
        // again.
        currentIndex = random;
        objectpool[currentIndex].SetActive(true);

        LeanTween.scale(objectpool[currentIndex], new Vector3(1.1f, 1.1f, 1.1f), 0.1f).setEase(LeanTweenType.easeOutQuad);
        LeanTween.scale(objectpool[currentIndex], new Vector3(0f, 0f, 0f), 0.1f).setDelay(0.1f);
    }

    private void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= repeaTime)
        {
            Blitz();

            // Subtracting keeps leftover time, so frame jitter doesn't drift the cadence.
            elapsedTime -= repeaTime;
        }
    }
}
