using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The flexing trainee of the 3D player card's personal training. Besides the spark to the
/// quality circle it sends one spark to each stat that gained (endPositionsForSkills, filled by
/// the card in the order of its stat labels). The card shows the gains itself at 3.1 s.
/// </summary>
public class TrainingFlexPlayer : TrainingFlex
{
    [HideInInspector] public List<Vector3> endPositionsForSkills = new List<Vector3>();
    [HideInInspector] public PlayerCardController3D thisFlexMansController;

    /// <summary>
    /// qualityGain is false when the training raised no quality (attack, midfield, defense or
    /// goalkeeping), and then no spark goes to particleDestination.
    /// </summary>
    public void StartFlex(bool qualityGain)
    {
        List<Vector3> targets = new List<Vector3>(endPositionsForSkills);
        if (qualityGain)
        {
            targets.Add(particleDestination.transform.position);
        }
        PlayFlex(targets);
    }

    /// <summary>
    /// A card closed during the flex takes the figure with it; no sparks fly to a card that has
    /// gone.
    /// </summary>
    protected override bool IsAbandoned()
    {
        return thisFlexMansController == null;
    }
}
