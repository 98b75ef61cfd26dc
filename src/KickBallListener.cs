using UnityEngine;

/// <summary>
/// Added to the dribble minigame's player model. The run animation's events call these methods
/// by name on the model, at the moment each foot touches the ball, and the ball is then pushed by
/// DoubleDribblePlayerMovement.
/// </summary>
public class KickBallListener : MonoBehaviour
{
    /// <summary>
    /// Animation event: touch with the first foot.
    /// </summary>
    public void KickBallLeft()
    {
        if (DoubleDribblePlayerMovement.instance != null)
        {
            DoubleDribblePlayerMovement.instance.DribbleOne();
        }
    }

    /// <summary>
    /// Animation event: touch with the second foot.
    /// </summary>
    public void KickBallRight()
    {
        if (DoubleDribblePlayerMovement.instance != null)
        {
            DoubleDribblePlayerMovement.instance.DribbleThree();
        }
    }
}
