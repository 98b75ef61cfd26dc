// @Class: ParticalSpawner | Type: Tool/Manager
// @Desc: UI element that holds spawn and animation data to be be able to call a particle animation from other scripts
// @Brief: UTILITIES - Prefabs, basic prefabs, Manager tools that are utilized in game by other scripts/managers.
// @Location: _GameAssets_Main/_Prefabs/_Management/ParticleSpawner Folder. 
// @Template: Scripts.wiki/Templates/InDepthTool.md

using UnityEngine;
using System.Collections.Generic;

public class ParticleSpawner : MonoBehaviour {

    [Header("Spawner Variables")]
    public GameObject effectFlashType1;
    [Header("Spawner Variables")]
    public GameObject effectFlashType2;
    [Header("Spawner Variables")]
    public GameObject effectCloudType;
    [Header("Spawner Variables")]
    public GameObject effectImplosionType;
    public GameObject[] iconType;
    List<GameObject> spawnedIcons = new List<GameObject>();

    public GameObject shrapnelHolder, shrapnel1, shrapnel2, shrapnel3, shrapnel4, shrapnel5, shrapnel6, shrapnel7;

    static ParticleSpawner _instanceScript;
    static GameObject _instanceObj;

    public enum EffectType
    {
        Flash = 1,
        Flash2 = 2,
        Cloud = 3,
        Implosiom = 4,
        Nothing = 5
    }

    public enum ParticleType
    {
        Cash = 1,
        Pro = 2,
        TrainingTi = 3,
        XP = 4,
        Friend = 5
    }

    #region Fix for setup
    static ParticleSpawner _Instance;

    public static ParticleSpawner Instance
    {
        get
        {
            return _Instance;
        }
        set
        {
            _Instance = value;
        }
    }
    #endregion
    #region easy to use static spawner 
    /// <summary>
    /// Use this to spawn a particle effect
    /// </summary>
    /// <param name="spawnPosition">Where it spawns</param>
    /// <param name="particleDestination">Where it moves to</param>
    /// <param name="particleToSpawn">What type of icon it spawns</param>
    /// <param name="iconAmount">the amount of icons</param>
    /// <param name="timeToMoveToTarget">how long it takes to go from start to finish</param>
    /// <param name="additionalEffect">if you wan to add any additional effects</param>
    public static void StaticSpawner(Transform spawnPosition, Transform particleDestination, ParticleType particleToSpawn, int iconAmount, float timeToMoveToTarget = 0.5f, EffectType additionalEffect = EffectType.Nothing, bool usesSharpnel = false)
    {
        // Actual creation is handed to the prefab config, which is expected to build an instance
        // and call SetupSpawner and Play.
        ConfigManager.Instance.prefabConfig.SpawnAParticleSpawner(spawnPosition, particleDestination, particleToSpawn, iconAmount, timeToMoveToTarget, additionalEffect, usesSharpnel);
    }
    /// <summary>
    /// Use this to spawn a particle effect a vector instead of a transform, still need a target though
    /// </summary>
    /// <param name="spawnPosition">Where it spawns</param>
    /// <param name="particleDestination">Where it moves to</param>
    /// <param name="particleToSpawn">What type of icon it spawns</param>
    /// <param name="iconAmount">the amount of icons</param>
    /// <param name="timeToMoveToTarget">how long it takes to go from start to finish</param>
    /// <param name="additionalEffect">if you wan to add any additional effects</param>
    public static void StaticSpawner(Vector3 spawnPosition, Transform particleDestination, ParticleType particleToSpawn, int iconAmount, float timeToMoveToTarget = 0.5f, EffectType additionalEffect = EffectType.Nothing, bool usesSharpnel = false)
    {
        ConfigManager.Instance.prefabConfig.SpawnAParticleSpawner(spawnPosition, particleDestination, particleToSpawn, iconAmount, timeToMoveToTarget, additionalEffect, usesSharpnel);
    }
    #endregion
    #region Setup Particle spawner

    EffectType usedEffect;
    ParticleType usedParticle;
    Transform endingDestination;
    Vector3 startPosition;
    int amountOfIconsSpawned;
    float movementTime;
    bool shrapnelIsUsed;
    /// <summary>
    /// sets the variables needed for the spawn when spawning from the prefab
    /// </summary>
    public ParticleSpawner SetupSpawner(Transform particleDestination, Transform spawnPosition, ParticleType particleToSpawn, int iconAmount, float timeToMoveToTarget = 0.5f, EffectType additionalEffect = EffectType.Nothing, bool usesShrapnel = false)
    {
        // The spawner is put on the effect layer here, and CompletedParticle takes it off after
        // the last icon arrives.
        PageManager.Instance.MoveObjectToEffectLayer(gameObject);

        transform.localScale = Vector3.one;

        // The start position is copied once, so later movement of the source transform does not
        // affect the burst.
        startPosition = spawnPosition.position;
        endingDestination = particleDestination;
        
        usedEffect = additionalEffect;
        usedParticle = particleToSpawn;
        amountOfIconsSpawned = iconAmount;
        movementTime = timeToMoveToTarget;

        shrapnelIsUsed = usesShrapnel;
        return this;
    }


    public ParticleSpawner SetupSpawner(Transform particleDestination, Vector3 spawnPosition, ParticleType particleToSpawn, int iconAmount, float timeToMoveToTarget = 0.5f, EffectType additionalEffect = EffectType.Nothing, bool usesShrapnel = false)
    {
        PageManager.Instance.MoveObjectToEffectLayer(gameObject);

        transform.localScale = Vector3.one;

        startPosition = spawnPosition;
        endingDestination = particleDestination;

        usedEffect = additionalEffect;
        usedParticle = particleToSpawn;
        amountOfIconsSpawned = iconAmount;
        movementTime = timeToMoveToTarget;

        shrapnelIsUsed = usesShrapnel;
        return this;
    }
    /// <summary>
    /// spawns a specifik object after setup in PreFab config
    /// </summary>
    public void Play()
    {
        InitialExplosion();

        if (shrapnelIsUsed)
        {
            Shrapnel();
        }

    }



    /// <summary>
    /// usesd for a scene type setup
    /// </summary>
    /// <param name="additionalEffect">The type of flash</param>
    /// <param name="usesSharpnel">if it uses sharpnell or not</param>
    public void StartSpawner(EffectType additionalEffect = EffectType.Nothing, bool usesSharpnel = false)
    {
        usedEffect = additionalEffect;

        InitialExplosion();

        if (usesSharpnel)
        {
            Shrapnel();
        }
    }
    #endregion



    void InitialExplosion()
    {
        if (usedEffect != EffectType.Nothing)
        {
            // With no destination, the spawner acts as a one-shot scene effect, so the effects are
            // left to self-destruct.
            if (endingDestination == null)
            {
                effectFlashType1.GetComponent<CFX_AutoDestructShuriken>().enabled = true;
                effectCloudType.GetComponent<CFX_AutoDestructShuriken>().enabled = true;
                effectImplosionType.GetComponent<CFX_AutoDestructShuriken>().enabled = true;
            }

            if (usedEffect == EffectType.Flash)
            {
                effectFlashType1.transform.position = startPosition;
                effectFlashType1.SetActive(true);
            }
            else if (usedEffect == EffectType.Flash2)
            {
                effectFlashType2.transform.position = startPosition;
                effectFlashType2.SetActive(true);
                LeanTween.alphaCanvas(effectFlashType2.GetComponent<CanvasGroup>(), 1f, 0.15f);
                LeanTween.scale(effectFlashType2, new Vector3(20f, 20f, 20f), 0.2f).setEase(LeanTweenType.easeInOutCubic);
                if (endingDestination == null)
                {
                    // With no destination, the flash object is destroyed after fading; otherwise
                    // it is only faded out.
                    LeanTween.alphaCanvas(effectFlashType2.GetComponent<CanvasGroup>(), 0f, 0.1f).setDelay(0.15f).setDestroyOnComplete(true);
                }
                else
                {
                    LeanTween.alphaCanvas(effectFlashType2.GetComponent<CanvasGroup>(), 0f, 0.1f).setDelay(0.15f);
                }
            }
            else if (usedEffect == EffectType.Cloud)
            {
                effectCloudType.transform.position = startPosition;
                effectCloudType.SetActive(true);
            }
            else if (usedEffect == EffectType.Implosiom)
            {
                effectImplosionType.transform.position = startPosition;
                effectImplosionType.SetActive(true);
            }
        }

        for (int i = 0; i < amountOfIconsSpawned; i++)
        {
            //Spawns the icon
            GameObject newIcon = Instantiate(iconType[(int)usedParticle - 1], startPosition, Quaternion.identity, transform);
            newIcon.transform.position = startPosition;
            //Adds the icon to a list so its easier to play with
            spawnedIcons.Add(newIcon);
            //Finds a random position for the Icon to startmove to
            Vector2 positionToMoveTo = new Vector2(Random.Range(-130f, 130f), Random.Range(-130f, 130f));
            //Starts the movment
            LeanTween.moveLocal(spawnedIcons[spawnedIcons.Count - 1], new Vector3(startPosition.x + positionToMoveTo.x, startPosition.y + positionToMoveTo.y, startPosition.z), 0.3f).setEase(LeanTweenType.easeInOutCubic);
        }

        //Uses an invoke to move the icons so the initial explosion is slighly faster see: MoveToTarget(); !!
        Invoke("MoveToTarget", 0.31f);
    }


    void MoveToTarget()
    {
        // Each icon is delayed 0.02 s more than the one before, starting at 0.15 s. With 5 icons,
        // the delays are 0.15, 0.17, 0.19, 0.21, and 0.21 for the last one, which does not add a
        // step.
        float delay = 0.15f;

        //moves all icons as described in the list made earlier
        for (int i = 0; i < spawnedIcons.Count; i++)
        {
            var index = i;

            // Only the last icon signals completion, and it is not destroyed. Every other icon
            // destroys itself on arrival.
            if (i == spawnedIcons.Count - 1)
            {
                // The move follows the destination transform, so the icons still reach it if it
                // moves during flight.
                LeanTween.move(spawnedIcons[index], endingDestination, movementTime)
                    .setDelay(delay)
                    .setEase(LeanTweenType.easeOutQuad)
                    .setOnComplete(CompletedParticle);
            }
            else
            {
                LeanTween.move(spawnedIcons[index], endingDestination, movementTime)
                    .setDelay(delay)
                    .setEase(LeanTweenType.easeOutQuad)
                    .setOnComplete(() => { Destroy(spawnedIcons[index]); });
                delay = delay + 0.02f;
            }


        }
    }

    void Shrapnel()
    {
        // Seven fragments fly outward over 0.1 s, fade out over 0.05 s after 0.05 s, and are
        // destroyed when the X move ends. Because of this, Shrapnel can run only once per spawner.
        shrapnelHolder.SetActive(true);
        LeanTween.moveLocalY(shrapnel1, 117f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveLocalX(shrapnel1, 46.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDestroyOnComplete(true);
        LeanTween.alphaCanvas(shrapnel1.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.05f);

        LeanTween.moveLocalY(shrapnel2, 85.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveLocalX(shrapnel2, -66.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDestroyOnComplete(true);
        LeanTween.alphaCanvas(shrapnel2.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.05f);

        LeanTween.moveLocalY(shrapnel3, 0f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveLocalX(shrapnel3, -123f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDestroyOnComplete(true);
        LeanTween.alphaCanvas(shrapnel3.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.05f);

        LeanTween.moveLocalY(shrapnel4, -67f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveLocalX(shrapnel4, -64f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDestroyOnComplete(true);
        LeanTween.alphaCanvas(shrapnel4.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.05f);

        LeanTween.moveLocalY(shrapnel5, -79.6f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveLocalX(shrapnel5, 20.8f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDestroyOnComplete(true);
        LeanTween.alphaCanvas(shrapnel5.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.05f);


        LeanTween.moveLocalY(shrapnel6, -29.6f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveLocalX(shrapnel6, 99.2f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDestroyOnComplete(true);
        LeanTween.alphaCanvas(shrapnel6.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.05f);

        LeanTween.moveLocalY(shrapnel7, 48.4f, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.moveLocalX(shrapnel7, 105.2f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setDestroyOnComplete(true);
        LeanTween.alphaCanvas(shrapnel7.GetComponent<CanvasGroup>(), 0f, 0.05f).setDelay(0.05f);

    }

    void DestorySingleIcon(GameObject obj)
    {
        Destroy(obj);
    }

    private void CompletedParticle()
    {
        PageManager.Instance.RemoveObjectFromEffectLayer(gameObject);
    }
}
