/*
 * Moves the dribbling player between two lanes and animates the ball. It keeps a single static
 * instance that the enemies read for currentlane and Lerping. LerpStart slides the player by a
 * signed x offset and leans it toward the direction of travel; LerpDone then flips the offset and
 * lean signs, so each switch toggles between x 1.51 and x -1.51. Left and Right only record which
 * lane is the target before LerpStart runs. The ball uses two chained tween pairs,
 * DribbleOne→DribbleTwo and DribbleThree→DribbleFour, and each step cancels the ball's running
 * tweens first.
 */
using UnityEngine;
using System;

public class DoubleDribblePlayerMovement : MonoBehaviour
{
    public PlayerModel thisPlayerModel;
    /// <summary>
    /// The first instance to wake keeps the slot and any later one destroys its own GameObject.
    /// </summary>
    public static DoubleDribblePlayerMovement instance = null;

    public GameObject ballToDribble;

    public bool Lerping;
    public Vector3 CurrentPos;
    /// <summary>
    /// The x offset for the next lane switch. Its sign flips after each
    /// switch, so -3.02 moves from x 1.51 to x -1.51, and the next switch moves back.
    /// </summary>
    float laneSwitchOffsetX = -3.02f;
    /// <summary>
    /// Lane-switch duration in seconds; the lean and straighten tweens split it 4/5 and 1/5.
    /// </summary>
    float howLongItTakesToSwitchLane = 0.2f;

    /// <summary>
    /// Sign for the lean during a switch. It flips together with laneSwitchOffsetX so the lean always faces
    /// the direction of travel.
    /// </summary>
    float rotationDirection = 1;

    //Lane 1 = 0, Lane 2 = 1
    public int currentlane;

    public collisionSpawn collisionSpawnScript;

    /// <summary>
    /// Local ball poses relative to the player: the start and return point, the point reached after
    /// DribbleTwo, and the resting pose used when dribbling stops.
    /// </summary>
    Vector3 ballPositionOne = new Vector3(-0.071f, 0, 0.46f);
    Vector3 ballPositionThree = new Vector3(0.152f, 0, 0.574f);
    Vector3 ballPositionEnd = new Vector3(0.041f, 0.076f, 0.488f);

    public float ballDribbleTimeOne = 0.2f;
    public float ballDribbleTimeTwo = 0.2f;
    public float ballDribbleTimeThree = 0.2f;
    public float ballDribbleTimeFour = 0.2f;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // DoubleDribbleUI.instance and its spawnedPlayer have to exist before this Awake runs,
        // because Awake reads them directly.
        thisPlayerModel = DoubleDribbleUI.instance.spawnedPlayer.GetComponent<PlayerModel>();
        thisPlayerModel.gameObject.AddComponent<KickBallListener>();
    }

    public void ResetPos()
    {
        // Puts the player in lane 0 at x 1.51 and resets both signs, so the next switch again
        // moves -3.02 to x -1.51.
        transform.position = new Vector3(1.51f, 0, 8.31f);
        laneSwitchOffsetX = -3.02f;
        rotationDirection = 1;
        currentlane = 0;
    }

    void Start()
    {
        currentlane = 0;
    }

    private void OnDisable()
    {
        // Hides the ball and puts it back at its start pose whenever the player is disabled.
        StopDribble();
    }

    void StopDribble()
    {
        ballToDribble.SetActive(false);
        ballToDribble.transform.localPosition = ballPositionOne;
    }

    public void StartBallDribble()
    {
        ballToDribble.SetActive(true);
        ballToDribble.transform.localPosition = ballPositionOne;
    }

    public void StopBallDribble()
    {
        // Cancelling first keeps an unfinished dribble tween from pulling the ball away from the
        // end pose.
        LeanTween.cancel(ballToDribble);
        ballToDribble.transform.localPosition = ballPositionEnd;
    }

    public void DribbleOne()
    {
        LeanTween.cancel(ballToDribble);
        // Each rotation target adds random degrees to the current angles, so the spin varies from
        // bounce to bounce. The move sends the ball out to x in [-0.15, 0.15] and z in [0.7, 0.9],
        // then chains DribbleTwo.
        LeanTween.rotate(ballToDribble, new Vector3(ballToDribble.transform.localEulerAngles.x + UnityEngine.Random.Range(40f, 50f), ballToDribble.transform.localEulerAngles.y + UnityEngine.Random.Range(40f, 50f), ballToDribble.transform.localEulerAngles.z - UnityEngine.Random.Range(10f, 20f)), ballDribbleTimeOne);
        LeanTween.moveLocal(ballToDribble, new Vector3(UnityEngine.Random.Range(-0.15f, 0.15f), 0, UnityEngine.Random.Range(0.7f, 0.9f)), ballDribbleTimeOne).onComplete = () =>
        {
            DribbleTwo();
        };
    }

    void DribbleTwo()
    {
        LeanTween.cancel(ballToDribble);
        // The rotation uses ballDribbleTimeOne while the move uses ballDribbleTimeTwo, so the two
        // only end together when those values are equal.
        LeanTween.rotate(ballToDribble, new Vector3(ballToDribble.transform.localEulerAngles.x + UnityEngine.Random.Range(40f, 50f), ballToDribble.transform.localEulerAngles.y + UnityEngine.Random.Range(10f, 20f), ballToDribble.transform.localEulerAngles.z + UnityEngine.Random.Range(0f, 4f)), ballDribbleTimeOne);

        LeanTween.moveLocal(ballToDribble, ballPositionThree, ballDribbleTimeTwo).onComplete = () =>
        {
        };
    }

    public void DribbleThree()
    {
        // The mirror of DribbleOne: y turns the other way and the chain ends with DribbleFour,
        // which returns the ball to ballPositionOne.
        LeanTween.cancel(ballToDribble);
        LeanTween.rotate(ballToDribble, new Vector3(ballToDribble.transform.localEulerAngles.x + UnityEngine.Random.Range(40f, 50f), ballToDribble.transform.localEulerAngles.y - UnityEngine.Random.Range(40f, 50f), ballToDribble.transform.localEulerAngles.z + UnityEngine.Random.Range(10f, 20f)), ballDribbleTimeOne);
        LeanTween.moveLocal(ballToDribble, new Vector3(UnityEngine.Random.Range(-0.15f, 0.15f), 0, UnityEngine.Random.Range(0.7f, 0.9f)), ballDribbleTimeThree).onComplete = () =>
        {
            DribbleFour();
        };
    }

    void DribbleFour()
    {
        LeanTween.cancel(ballToDribble);
        LeanTween.rotate(ballToDribble, new Vector3(ballToDribble.transform.localEulerAngles.x + UnityEngine.Random.Range(40f, 50f), ballToDribble.transform.localEulerAngles.y - UnityEngine.Random.Range(10f, 20f), ballToDribble.transform.localEulerAngles.z - UnityEngine.Random.Range(0f, 4f)), ballDribbleTimeOne);

        LeanTween.moveLocal(ballToDribble, ballPositionOne, ballDribbleTimeFour).onComplete = () =>
        {
        };
    }

    public void LerpStart()
    {
        if (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Playing || (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Tutorial && DoubleDribbleUI.instance.tutorialPart3Playing))
        {
            // Enemies read this flag and start no tackle while it is set; LerpDone clears it.
            Lerping = true;

            CurrentPos = transform.position;
            // The target x is current x plus the signed offset, and z is set to 8. From x 1.51
            // with offset -3.02 the target is -1.51, reached in 0.2 s.
            LeanTween.moveLocal(this.gameObject, new Vector3(CurrentPos.x + laneSwitchOffsetX, 0, 8), howLongItTakesToSwitchLane).setEase(LeanTweenType.easeOutQuad).onComplete = () =>
            {
                LerpDone();
            };

            // With 0.2 s the lean to 180 ± 45 degrees takes 0.16 s, and the return to 180 takes
            // 0.04 s after a 0.16 s delay, so the two tweens run one after the other.
            LeanTween.rotateY(this.gameObject, 180 + (45 * rotationDirection), (howLongItTakesToSwitchLane / 5) * 4).setEase(LeanTweenType.easeOutCubic);
            LeanTween.rotateY(this.gameObject, 180, (howLongItTakesToSwitchLane / 5) * 1).setEase(LeanTweenType.easeOutCubic).setDelay((howLongItTakesToSwitchLane / 5) * 4);
        }
    }

    public void Left()
    {
        if (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Playing)
        {
            // Left works only in Playing, while Right also works in tutorial part 3.
            currentlane = 0;
            LerpStart();
        }
    }

    public void Right()
    {
        if (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Playing || (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Tutorial && DoubleDribbleUI.instance.tutorialPart3Playing))
        {
            currentlane = 1;
            LerpStart();
        }
    }

    void LerpDone()
    {
        if (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Playing || (DoubleDribbleUI.instance.currentGameState == DoubleDribbleUI.gameState.Tutorial && DoubleDribbleUI.instance.tutorialPart3Playing))
        {
            Lerping = false;
            // Both signs flip only when a switch finishes, so the next LerpStart moves back the
            // opposite way.
            rotationDirection *= -1;
            laneSwitchOffsetX *= -1;
            thisPlayerModel.PlayerAnimPose("MG_run_loop");
        }
    }

}
