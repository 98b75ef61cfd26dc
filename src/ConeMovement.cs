using UnityEngine;

/// <summary>
/// Moves the row of training cones past the player in the dribble minigame. DoubleDribbleUI
/// keeps the cones' start position, puts them back there on each reset and starts the movement
/// when a run begins.
/// </summary>
public class ConeMovement : MonoBehaviour
{
    /// <summary>
    /// The cones object that travels; it is hidden during the tutorial.
    /// </summary>
    public GameObject cones;

    /// <summary>
    /// World position the cones start from, stored by DoubleDribbleUI in its Awake.
    /// </summary>
    public Vector3 startPosition;

    public bool shouldMove;

    /// <summary>
    /// Units per second along z, the same direction the enemies run.
    /// </summary>
    public float moveSpeed = 3f;

    /// <summary>
    /// Once the cones pass this z they are out of sight and stop.
    /// </summary>
    public float endZ = 12f;

    private void Update()
    {
        if (!shouldMove || cones == null)
        {
            return;
        }

        if (DoubleDribbleUI.instance != null && DoubleDribbleUI.instance.isPaused)
        {
            return;
        }

        Vector3 pos = cones.transform.position;
        pos.z += moveSpeed * Time.deltaTime;
        cones.transform.position = pos;

        if (pos.z >= endZ)
        {
            shouldMove = false;
        }
    }
}
