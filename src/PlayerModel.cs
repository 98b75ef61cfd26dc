using Privelia;
using UnityEngine;

/// <summary>
/// The 3D footballer: shows a player (or a generic club player) in a kit, in a pose or an
/// animation of the model's Animator. The pose arrays name the card poses by rarity (tall) and by
/// skill tier (wide); they come from the prefab, with these names by default.
/// </summary>
public class PlayerModel : MonoBehaviour
{
    /// <summary>
    /// How much of the player the camera frames.
    /// </summary>
    public enum ViewModes
    {
        FULL,
        SHIRT,
        HEAD,
        UPPER_BODY
    }

    /// <summary>Frames per second of the pose animations, for key frame numbers.</summary>
    private const float ANIMATION_FPS = 30f;

    public GameObject playerBall;
    /// <summary>The dark silhouette shown over an opponent not yet revealed.</summary>
    public GameObject unknownSilhouette;

    [Header("3D card poses, by rarity 0-6")]
    public string[] arrayOfPosesTallGK = { "FP_Pose_GK_00", "FP_Pose_GK_01", "FP_Pose_GK_02", "FP_Pose_GK_03", "FP_Pose_GK_04", "FP_Pose_GK_05", "FP_Pose_GK_06" };
    public string[] arrayOfPosesTallOutField = { "FP_Pose_00", "FP_Pose_01", "FP_Pose_02", "FP_Pose_03", "FP_Pose_04", "FP_Pose_05", "FP_Pose_06" };
    public float[] arrayOfPoseFreezeTimings = { 0f, 0f, 0f, 0f, 0f, 0f, 0f };

    [Header("3D card wide poses, by skill tier (GetPoseTier)")]
    public string[] arrayOfPosesWideGK = { "FP_Wide_GK_00", "FP_Wide_GK_01", "FP_Wide_GK_02", "FP_Wide_GK_03" };
    public string[] arrayOfPosesWideDefender = { "FP_Wide_DEF_00", "FP_Wide_DEF_01", "FP_Wide_DEF_02", "FP_Wide_DEF_03" };
    public string[] arrayOfPosesWideMidfielder = { "FP_Wide_MID_00", "FP_Wide_MID_01", "FP_Wide_MID_02", "FP_Wide_MID_03" };
    public string[] arrayOfPosesWideAttack = { "FP_Wide_ATT_00", "FP_Wide_ATT_01", "FP_Wide_ATT_02", "FP_Wide_ATT_03" };

    [Header("Other poses")]
    public string[] randomAnimations = { "FP_celebration_01", "FP_celebration_03", "FP_celebration_06", "FP_presentation_01" };
    /// <summary>Line-up poses of the home and away players before a match, by line-up slot.</summary>
    public string[] homeTeamMatchPoses = { "FP_Pose_10", "FP_Pose_11", "FP_Pose_12", "FP_Pose_13" };
    public string[] awayTeamMatchPoses = { "FP_Pose_14", "FP_Pose_15", "FP_Pose_16", "FP_Pose_17" };

    /// <summary>Top skill values from which the next wide pose tier starts.</summary>
    public int[] poseTierThresholds = { 40, 60, 80 };

    public Player CurrentPlayer { get; private set; }
    public ViewModes CurrentViewMode { get; private set; }
    public ClubKit CurrentKit { get; private set; }
    public PlayerModelData CurrentModelData { get; private set; }
    public bool FullKit { get; private set; }
    /// <summary>The pose or animation shown.</summary>
    public string CurrentPose { get; private set; }
    /// <summary>Seconds into CurrentPose.</summary>
    public float CurrentPoseTime { get; private set; }
    /// <summary>True while the pose is held still.</summary>
    public bool IsFrozen { get; private set; }
    public bool IsUnknown { get; private set; }

    /// <summary>
    /// Shows the player in his kit; pose, when given, is taken after delay seconds.
    /// </summary>
    public void SetPlayer(Player player, ViewModes viewMode, string pose = null, float delay = 0f)
    {
        ShowPlayer(player, viewMode);
        if (string.IsNullOrEmpty(pose))
        {
            return;
        }
        if (delay > 0f)
        {
            LeanTween.delayedCall(delay, () =>
            {
                if (this != null)
                {
                    PlayerPose(pose);
                }
            });
        }
        else
        {
            PlayerPose(pose);
        }
    }

    /// <summary>
    /// Shows the player for the 3D card, which then sets the card's poses.
    /// </summary>
    public void SetPlayer3DCard(Player player, ViewModes viewMode)
    {
        ShowPlayer(player, viewMode);
    }

    /// <summary>
    /// Shows the player held still, as the line-ups of a match show them.
    /// </summary>
    public void SetPlayerFullyStatic(Player player, ViewModes viewMode)
    {
        ShowPlayer(player, viewMode);
        IsFrozen = true;
    }

    private void ShowPlayer(Player player, ViewModes viewMode)
    {
        CurrentPlayer = player;
        CurrentViewMode = viewMode;
        CurrentModelData = null;
        if (player != null && player.appearance != null && player.appearance.kit != null)
        {
            SetShirt(player.appearance.kit, true);
        }
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Dresses the model in the kit: the whole kit, or the shirt only (fullKit false).
    /// </summary>
    public void SetShirt(ClubKit kit, bool fullKit)
    {
        CurrentKit = kit;
        FullKit = fullKit;
    }

    /// <summary>
    /// Dresses the model shown in the club's kit; data, when given, gives it the look of a
    /// generic club player instead of a real one.
    /// </summary>
    public void SetShirtOnActivePlayer(ClubKit kit, bool fullKit = true, PlayerModelData data = null)
    {
        SetShirt(kit, fullKit);
        if (data != null)
        {
            CurrentModelData = data;
        }
    }

    /// <summary>Plays the animation from its start and keeps it running.</summary>
    public void PlayerAnimPose(string animation)
    {
        Play(animation, 0f, false);
    }

    /// <summary>Plays the animation from the given seconds in, so models side by side differ.</summary>
    public void PlayerAnimPoseShifted(string animation, float shift)
    {
        Play(animation, shift, false);
    }

    /// <summary>Plays the animation from the key frame (at 30 frames a second).</summary>
    public void PlayAnimationStateFromKeyFrame(string animation, int keyFrame)
    {
        Play(animation, keyFrame / ANIMATION_FPS, false);
    }

    /// <summary>Takes the pose and holds it.</summary>
    public void PlayerPose(string pose)
    {
        Play(pose, 0f, true);
    }

    /// <summary>Takes the pose as it is at the given seconds in, and holds it.</summary>
    public void PlayerPoseFreezeAtTime(string pose, float time)
    {
        Play(pose, time, true);
    }

    public void FreezePose(string pose, float time)
    {
        Play(pose, time, true);
    }

    /// <summary>Holds whatever the model shows now.</summary>
    public void StopPose()
    {
        IsFrozen = true;
    }

    public void RandomPose()
    {
        PlayerPose(arrayOfPosesTallOutField[Random.Range(0, arrayOfPosesTallOutField.Length)]);
    }

    public void RandomAnim()
    {
        PlayerAnimPose(randomAnimations[Random.Range(0, randomAnimations.Length)]);
    }

    /// <summary>Pose of the home player in line-up slot index.</summary>
    public void HomeTeamMatchPose(int index)
    {
        PlayerPose(homeTeamMatchPoses[Mathf.Abs(index) % homeTeamMatchPoses.Length]);
    }

    public void AwayTeamMatchPose(int index)
    {
        PlayerPose(awayTeamMatchPoses[Mathf.Abs(index) % awayTeamMatchPoses.Length]);
    }

    /// <summary>
    /// The wide pose tier of a player's top skill: 0 below the first threshold, up to the last
    /// tier for the best players.
    /// </summary>
    public int GetPoseTier(int topSkillValue)
    {
        int tier = 0;
        while (tier < poseTierThresholds.Length && topSkillValue >= poseTierThresholds[tier])
        {
            tier++;
        }
        return tier;
    }

    /// <summary>
    /// Gives the model its ball: playerBall goes under the model and shows.
    /// </summary>
    public void SetAnimBall()
    {
        if (playerBall == null)
        {
            return;
        }
        playerBall.transform.SetParent(transform, true);
        playerBall.SetActive(true);
    }

    /// <summary>Shows the model as an unknown player's silhouette.</summary>
    public void SetAsUnknown()
    {
        IsUnknown = true;
        if (unknownSilhouette != null)
        {
            unknownSilhouette.SetActive(true);
        }
    }

    public void RevertUnknown()
    {
        IsUnknown = false;
        if (unknownSilhouette != null)
        {
            unknownSilhouette.SetActive(false);
        }
    }

    private void Play(string animation, float time, bool freeze)
    {
        CurrentPose = animation;
        CurrentPoseTime = time;
        IsFrozen = freeze;

        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play(animation);
        }
    }
}
