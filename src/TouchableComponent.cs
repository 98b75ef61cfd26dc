/*
 * Text subclass whose Awake only runs the base Text initialization.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchableComponent : Text
{
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
    }
}
