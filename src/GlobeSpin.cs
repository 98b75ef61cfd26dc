/*
 * Rotates its object about the down axis every frame at spinRatio degrees per second.
 */
using UnityEngine;

public class GlobeSpin : MonoBehaviour {
    public float spinRatio = 1;

    void Update() {
        transform.Rotate(Vector3.down * Time.deltaTime * spinRatio);
    }
}
