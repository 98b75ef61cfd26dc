/*
 * Bobs the object up and down around its starting position and sways its yaw, using a random phase
 * for each instance; stop freezes it in place.
 */
using UnityEngine;

public class FloatWobble : MonoBehaviour
{
    public bool stop;

    private Vector3 posOffset;

    private Quaternion rotOffset;

    public float amplitude = 0.5f;

    public float frequency = 1f;

    public float rotationMultiplier = 1f;

    private float randomOffset;

    private Vector3 tempPos;

    private void Start()
    {
        posOffset = transform.position;
        rotOffset = transform.rotation;
        // The int overload of Random.Range returns 0 to 99, so copies that start together move out
        // of step.
        randomOffset = Random.Range(0, 100);
    }

    private void Update()
    {
        if (!stop)
        {
            // Pitch and roll are forced to 0. Yaw swings by up to rotationMultiplier degrees
            // either side of the starting yaw.
            transform.eulerAngles = new Vector3(0f, Mathf.Sin(Time.fixedTime + randomOffset) * rotationMultiplier + rotOffset.eulerAngles.y, 0f);
            tempPos = posOffset;
            // With frequency 1 the sine argument grows by π each second, so one full bob takes 2
            // seconds and the height varies by plus or minus amplitude.
            tempPos.y += Mathf.Sin((Time.fixedTime + randomOffset) * Mathf.PI * frequency) * amplitude;
            transform.position = tempPos;
        }
    }
}
