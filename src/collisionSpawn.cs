using UnityEngine;

/// <summary>
/// Sits on the dribble minigame's player. When an enemy runs into the player, trigger() puts
/// the impact effect down at the player's feet; each effect removes itself after effectLifeTime.
/// </summary>
public class collisionSpawn : MonoBehaviour
{
    /// <summary>
    /// The impact effect (dust, stars) spawned on each hit.
    /// </summary>
    public GameObject objectToSpawn;

    /// <summary>
    /// Where the effect appears. When empty, it appears on this object.
    /// </summary>
    public Transform spawnPoint;

    public float effectLifeTime = 1f;

    public void trigger()
    {
        if (objectToSpawn == null)
        {
            return;
        }

        Transform point = spawnPoint != null ? spawnPoint : transform;
        GameObject spawned = Instantiate(objectToSpawn, point.position, point.rotation, point);
        spawned.transform.position = point.position;
        spawned.SetActive(true);
        Destroy(spawned, effectLifeTime);
    }
}
