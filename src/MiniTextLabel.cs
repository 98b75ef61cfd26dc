/*
 * Holds a TextMeshPro label and destroys its whole GameObject when AnimationEnded is called.
 */
using UnityEngine;

public class MiniTextLabel : MonoBehaviour
{
    public TMPro.TextMeshProUGUI labelText;
    public void AnimationEnded()
    {
        Destroy(gameObject);
    }
}
