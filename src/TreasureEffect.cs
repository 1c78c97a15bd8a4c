/*
 * Plays a short burst when spawned. It doubles the object's scale and raises it 3 units over half
 * a second, fades each mesh in meshesh within 0.3 seconds, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureEffect : MonoBehaviour
{
    public GameObject[] meshesh;
    IEnumerator Start()
    {
        LeanTween.scale(this.gameObject, this.transform.localScale * 2f, 0.5f);
        LeanTween.moveLocalY(this.gameObject, this.transform.localPosition.y + 3f, 0.5f);
        foreach (var item in meshesh)
        {
            LeanTween.alpha(item, 0f, 0.3f);
        }

        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }
}
