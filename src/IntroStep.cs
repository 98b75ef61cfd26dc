using UnityEngine;

/// <summary>
/// The step marker of the club creation intro (country, name, kit). SetStep lights the markers
/// of the steps reached so far.
/// </summary>
public class IntroStep : MonoBehaviour
{
    /// <summary>
    /// The lit graphic of each step's marker, step 1 first.
    /// </summary>
    public GameObject[] litMarkers;

    public int currentStep;

    public void SetStep(int step)
    {
        currentStep = step;
        for (int i = 0; i < litMarkers.Length; i++)
        {
            // Steps are numbered from 1, so step 2 lights the first two markers.
            litMarkers[i].SetActive(i < step);
        }
    }
}
