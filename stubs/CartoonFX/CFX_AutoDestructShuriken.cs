// Stand-in for CFX_AutoDestructShuriken (Cartoon FX particle helper): removes (or only deactivates) its effect object once its particle system has stopped playing.
using System.Collections;
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine(CheckIfAlive());
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (ps == null || !ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }
                yield break;
            }
        }
    }
}
