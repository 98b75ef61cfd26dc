/*
 * Scrolls the material's _Distort texture offset every frame by uvAnimationRate per second.
 */
using UnityEngine;

public class PDT_ScrollingUVs : MonoBehaviour
{
    public Material materialToScroll;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        // The offset advances even while the renderer is disabled.
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>().enabled)
        {
            materialToScroll.SetTextureOffset("_Distort", uvOffset);
        }

    }
}
