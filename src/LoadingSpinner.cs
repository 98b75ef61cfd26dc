using UnityEngine;

/// <summary>
/// A loading spinner. While any spinner is active, spinnerIsActive is true, so buttons can refuse
/// a second request while one is still loading.
/// </summary>
public class LoadingSpinner : MonoBehaviour
{
    public static bool spinnerIsActive = false;

    private static int activeSpinners = 0;

    private void OnEnable()
    {
        activeSpinners++;
        spinnerIsActive = true;
    }

    private void OnDisable()
    {
        activeSpinners = Mathf.Max(0, activeSpinners - 1);
        spinnerIsActive = activeSpinners > 0;
    }
}
