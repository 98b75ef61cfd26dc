/*
 * Holds inspector-assigned prefab references in a ScriptableObject asset so other code can spawn
 * these objects through it. The tutorial hand helper builds an empty wrapper on the effect layer
 * and parents a new hand instance under it. The two particle helpers instantiate the particle
 * spawner prefab at a point, configure its ParticleSpawner component and start it at once. Only
 * the tutorial hand helper hands back what it spawned.
 */
using UnityEngine;


/// <summary>
/// Script that has a reference to all the prefabs that need to be spawned in without having a specific direct reference
/// </summary>
public class PrefabsConfig : ScriptableObject
{
    [Header("Player Cards")]
    public GameObject playerCard2D;
    public GameObject playerCard3D;

    [Header("PhotoShoot")]
    public GameObject photoShootObject;
    public GameObject playerModel;
    public GameObject playerBall;

    [Header("Other")]
    public GameObject particleSpawner;
    public TutorialHandController tutorialHand;
    public GameObject TextThatShakesOff;
    public GameObject achievementObj;
    public GameObject conffettiSpawn;

    /// <summary>
    /// The out parameter receives the wrapper, not the hand instance, so moving or destroying it
    /// moves or destroys the hand along with it.
    /// </summary>
    public void SpawnTutorialHand(Vector2 spawnPosition, TutorialHandController.TutorialHandState tutorialHandState, out GameObject spawnedObject)
    {
        GameObject spawnedTutorialHand = new GameObject();
        // The layer move runs before the position is set, so the localPosition below is applied
        // after that call has already run on the wrapper.
        PageManager.Instance.MoveObjectToEffectLayer(spawnedTutorialHand);
        spawnedTutorialHand.transform.localPosition = spawnPosition;
        TutorialHandController spawnedTutorialHandController = Instantiate(tutorialHand);
        spawnedTutorialHandController.transform.SetParent(spawnedTutorialHand.transform);
        // Zero local position and unit scale put the hand at the wrapper's origin at its normal
        // size, undoing whatever SetParent kept from the world transform.
        spawnedTutorialHandController.transform.localPosition = Vector3.zero;
        spawnedTutorialHandController.transform.localScale = new Vector3(1f, 1f, 1f);
        spawnedTutorialHandController.SetupHand(tutorialHandState);
        spawnedObject = spawnedTutorialHand;
    }


    /// <summary>
    /// The two overloads differ only in where the start point comes from; this one also passes the
    /// Transform itself on to SetupSpawner. timeToMoveToTarget defaults to half a second.
    /// </summary>
    public void SpawnAParticleSpawner(Transform spawnPosition, Transform particleDesitination, ParticleSpawner.ParticleType particleToSpawn, 
        int iconAmount, float timeToMoveToTarget = 0.5f, ParticleSpawner.EffectType additionalEffect = ParticleSpawner.EffectType.Nothing, bool usesSharpnel = false)
    {
        GameObject spawnEffect = Instantiate(particleSpawner, spawnPosition.position, Quaternion.identity);
        spawnEffect.transform.position = spawnPosition.position;

        ParticleSpawner spawnController = spawnEffect.GetComponent<ParticleSpawner>();
        // SetupSpawner returns the object that Play is called on, so setup and start happen
        // together right after instantiation, and no reference to the spawned object is kept.
        spawnController.SetupSpawner(particleDesitination, spawnPosition, particleToSpawn, iconAmount, timeToMoveToTarget, additionalEffect, usesSharpnel).Play();
    }

    public void SpawnAParticleSpawner(Vector3 spawnPosition, Transform particleDesitination, ParticleSpawner.ParticleType particleToSpawn,
    int iconAmount, float timeToMoveToTarget = 0.5f, ParticleSpawner.EffectType additionalEffect = ParticleSpawner.EffectType.Nothing, bool usesSharpnel = false)
    {
        GameObject spawnEffect = Instantiate(particleSpawner, spawnPosition, Quaternion.identity);
        spawnEffect.transform.position = spawnPosition;

        ParticleSpawner spawnController = spawnEffect.GetComponent<ParticleSpawner>();
        spawnController.SetupSpawner(particleDesitination, spawnPosition, particleToSpawn, iconAmount, timeToMoveToTarget, additionalEffect, usesSharpnel).Play();
    }
}
