/*
 * Handles a pickup touched by the player. It plays the hit effect and sound, hides the idle
 * effect, and records the parent object's name in the matching temporary collection, then
 * deactivates itself after duration seconds.
 */
using UnityEngine;
using System.Collections;
using Gravity.DataBinding;

/// <summary>
/// this script is a test for collide effect.
/// </summary>
public class CollideTest : MonoBehaviour
{
    public ParticleSystem collideFx;
    public ParticleSystem alwaysFx;

    public float duration;

    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            collideFx.Play();
            GameAudioManager.Instance.PlaySingleAudio("get point");
            alwaysFx.gameObject.SetActive(false);

            // Only the Fragment and Gold tags are recorded. Any other tag still plays the effects
            // and hides after the delay.
            if (transform.tag == "Fragment")
            {
                InGameController.Instance.tempCollection.FragmentNames.Add(transform.parent.name);
            }
            else if (transform.tag == "Gold")
            {
                InGameController.Instance.tempCollection.GoldNames.Add(transform.parent.name);
            }
            StartCoroutine(DelayToHideEX());
        }
    }

    private IEnumerator DelayToHideEX()
    {
        yield return new WaitForSeconds(duration);
        gameObject.SetActive(false);
    }

}
