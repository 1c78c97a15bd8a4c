/*
 * Scene singleton that plays one of four assigned effect objects on request. Each Play method
 * looks up the ParticleSystem on its object at call time and starts it.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public GameObject goldFx;
    public GameObject expFx;
    public GameObject unLockFx;
    public GameObject unLockAssetFx;

    private static ParticleController instance;
    public static ParticleController Instance
    {
        // Returns the instance set in Awake. When it is unset, it searches the scene, and it logs
        // and returns null if none is found.
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof (ParticleController)) as ParticleController;
                if (!instance)
                    Debug.Log("Can not find ParticleController instance");
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Clears the static reference so the next Instance access searches the scene again.
    /// </summary>
    void Destroy()
    {
        instance = null;
    }

    /// <summary>
    /// Throws if goldFx is unassigned or carries no ParticleSystem; the same holds for the other
    /// Play methods and their objects.
    /// </summary>
    public void PlayGoldFx()
    {
        goldFx.gameObject.GetComponent<ParticleSystem>().Play();
    }

    public void PlayExpFx()
    {
        expFx.gameObject.GetComponent<ParticleSystem>().Play();
    }

    public void PlayUnlockfx()
    {
        unLockFx.gameObject.GetComponent<ParticleSystem>().Play();
    }

    public void PlayUnlockAssetsfx()
    {
        unLockAssetFx.gameObject.GetComponent<ParticleSystem>().Play();
    }
}
