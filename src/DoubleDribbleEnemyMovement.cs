/*
 * Runs one oncoming opponent in the dribbling mini-game, stepped from FixedUpdate while the game
 * is not paused. During play it advances along +z, switches once into the player's lane while its
 * local z is still at or below zero, and speeds up into a tackle when a forward ray finds the
 * player. In the tutorial its z is instead set from the UI's tutorial counter. Once past z 10.3 it
 * scores the pass a single time, removes itself from the UI's enemy list and destroys itself; a
 * trigger hit with the player flags the tackle and costs points.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoubleDribbleEnemyMovement : MonoBehaviour
{
    public float howLongItTakesToSwitchLanes = 1f;
    /// <summary>
    /// Countdown for a lane switch; while it runs, FixedUpdate stops moving z itself and the tween
    /// carries the enemy forward instead.
    /// </summary>
    float LaneSwitchTimerRemember = 1f;
    bool LaneSwitchTimerOn;
    public float movementSpeed = 3f;
    float currentMovement;

    public float tackleSpeed = 15f;
    bool isTackling;
    /// <summary>
    /// Starts at -1, which never equals the player's lane (0 or 1), so the first eligible step
    /// always sends the enemy into the player's lane.
    /// </summary>
    public int CurrentLane = -1;

    public int pointsScoredWhenAvoided = 5;
    public int pointsScoredWhenCloseToTackled = 10;
    public int pointsLostWhenHit = 20;

    bool tackledPlayer;
    /// <summary>
    /// Makes the exit branch run once, even though FixedUpdate keeps calling it until the destroy
    /// takes effect.
    /// </summary>
    bool hasRewardedPoints;

    void Start()
    {
        LaneSwitchTimerRemember = howLongItTakesToSwitchLanes;
        currentMovement = movementSpeed;

        // In the tutorial the enemy starts in the lane at x 1.5 rather than wherever it was
        // spawned.
        if (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Tutorial)
        {
            transform.position = new Vector3(1.5f, transform.position.y, transform.position.z);
        }

    }

    void FixedUpdate()
    {
        if (!DoubleDribbleUI.instance.isPaused)
        {
            // Past z 10.3 the enemy has gone by the player; this is the one place where the pass
            // is scored and the object removed.
            if (transform.position.z > 10.3f && !hasRewardedPoints)
            {
                hasRewardedPoints = true;

                // A tackle that touched the player sets tackledPlayer and scores nothing here. A
                // tackle that started but missed earns the larger close-call reward (10 by
                // default) and the praise. A plain pass earns 5.
                if (!tackledPlayer && DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Playing)
                {
                    if (isTackling)
                    {
                        DoubleDribbleUI.instance.PraisePlayer();
                        DoubleDribbleUI.instance.AddPoint(pointsScoredWhenCloseToTackled);
                        SoundManager.Instance.soundConfig.miniGameDibblesCloseSuccess.Play();
                    }
                    else
                    {
                        DoubleDribbleUI.instance.AddPoint(pointsScoredWhenAvoided);
                        SoundManager.Instance.soundConfig.miniGameDribblesEasy.Play();
                    }
                }

                // Removing the object from the UI's list before destroying it keeps the UI from
                // holding a reference to a destroyed object.
                DoubleDribbleUI.instance.enemiesSpawned.Remove(this.gameObject);
                Destroy(this.gameObject);
            }

            if (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Playing)
            {
                // Forward motion per step is currentMovement * deltaTime, so at the default 3 the
                // enemy moves 3 units a second until a tackle raises it to tackleSpeed.
                if (!LaneSwitchTimerOn)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + currentMovement * Time.deltaTime);
                }
                else
                {
                    LaneSwitchTimerRemember -= Time.deltaTime;
                    if (LaneSwitchTimerRemember <= 0)
                    {
                        LaneSwitchTimerRemember = howLongItTakesToSwitchLanes;
                        LaneSwitchTimerOn = false;
                    }
                }

                // The enemy follows the player's lane only while no switch is running and only
                // while its local z is at or below zero, so late enemies stay in their lane.
                if (!LaneSwitchTimerOn && DoubleDribblePlayerMovement.instance.currentlane != CurrentLane)
                {
                    if (transform.localPosition.z <= 0)
                    {
                        CurrentLane = DoubleDribblePlayerMovement.instance.currentlane;
                        float lanePos;
                        // Lane 0 maps to x 1.51 and any other lane to x -1.51, the same two x
                        // values the player moves between.
                        if (CurrentLane == 0)
                        {
                            gameObject.GetComponent<Animator>().Play("MG_move_left");
                            lanePos = 1.51f;
                        }
                        else
                        {
                            gameObject.GetComponent<Animator>().Play("MG_move_right");
                            lanePos = -1.51f;
                        }
                        LaneSwitchTimerOn = true;
                        // The tween also moves z forward by currentMovement * duration, so the
                        // enemy keeps advancing during the switch; at speed 3 and 1 s it moves 3
                        // units forward while it crosses over.
                        LeanTween.moveLocal(this.gameObject, new Vector3(lanePos, transform.position.y, transform.position.z + (currentMovement * howLongItTakesToSwitchLanes)), howLongItTakesToSwitchLanes).setEase(LeanTweenType.linear).onComplete = () =>
                        {
                            LerpDone();
                        };

                    }
                }

                if (!isTackling)
                {
                    RaycastHit hit;
                    // The result of Raycast is not checked; with no hit, hit.collider stays null
                    // and the test below fails.
                    Physics.Raycast(transform.position, transform.forward, out hit, 4f);

                    if (hit.collider != null && hit.collider.tag.Equals("Player"))
                    {
                        // A player who is in the middle of a lane switch cannot trigger a tackle,
                        // so dodging late still works.
                        if (!DoubleDribblePlayerMovement.instance.Lerping)
                        {
                            isTackling = true;
                            currentMovement = tackleSpeed;
                            GetComponent<ColorFadeIn>().isTackling = true;
                            GetComponent<ColorFadeIn>().setTackleColor();
                        }
                    }
                }
            }
            else if(DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Tutorial)
            {
                if (DoubleDribbleUI.instance.tutorialPart1Playing)
                {
                    if (DoubleDribbleUI.instance.tutorialTabCounter >= 0)
                    {
                        // The counter maps to z through Lerp(-7, 6, t) with t = (10.01 - counter)
                        // / 10. A counter of 10 gives t 0.001 and z ≈ -6.99; a counter of 2 gives
                        // t 0.801 and z ≈ 3.41. At 0, t is 1.001, which Lerp clamps to 1, giving z
                        // 6.
                        transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Lerp(-7f, 6f, (10.01f - DoubleDribbleUI.instance.tutorialTabCounter) / 10f));

                        if (DoubleDribbleUI.instance.tutorialTabCounter == 2)
                        {
                            if (!isTackling)
                            {
                                isTackling = true;
                                GetComponent<ColorFadeIn>().isTackling = true;
                                GetComponent<ColorFadeIn>().setTackleColor();
                            }
                        }
                    }
                    else
                    {
                        // After the counter goes negative, the enemy is parked at z 7, in front of
                        // the player.
                        transform.position = new Vector3(transform.position.x, transform.position.y, 7);
                    }

                    // This is checked on every step while part 1 is playing, so PlayTutorialPart2
                    // runs on each step for as long as the counter stays below 1.
                    if (DoubleDribbleUI.instance.tutorialTabCounter < 1f)
                    {
                        DoubleDribbleUI.instance.PlayTutorialPart2();
                    }
                }
                else if (DoubleDribbleUI.instance.tutorialPart3Playing)
                {
                    // In tutorial part 3 the enemy only moves straight ahead; lane following and
                    // tackle detection run only during Playing.
                    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + currentMovement * Time.deltaTime);
                }
            }
        }
    }

    /// <summary>
    /// Called when the lane-switch tween ends, to go back from the sideways clip to the run loop.
    /// </summary>
    void LerpDone()
    {
        gameObject.GetComponent<Animator>().Play("MG_run_loop");
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.tag.Equals("Player"))
        {
            // Setting this stops the exit branch from awarding points for this enemy.
            tackledPlayer = true;

            if (DoubleDribblePlayerMovement.instance != null)
            {
                DoubleDribblePlayerMovement.instance.collisionSpawnScript.trigger();
            }

            if (DoubleDribbleUI.instance != null)
            {
                DoubleDribbleUI.instance.HitObstacle(pointsLostWhenHit);
            }
           
            SoundManager.Instance.soundConfig.miniGameTackled.Play();
        }
    }



}
