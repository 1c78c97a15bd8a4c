/*
 * Plays a short vanish effect on its object. It detaches from its parent when enabled, then grows
 * to 1.2 times its scale while each child fades to transparent over 0.3 seconds, and finally the
 * object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class StopDestroy : MonoBehaviour {
    void OnEnable() {
        Debug.Log("aaaaaStopDestroyOnEnable");
        transform.parent = null;
    }
    IEnumerator Start() {
        Debug.Log("aaaaaStopDestroyStart");
        Vector3 origin = transform.localScale;
        LeanTween.scale(transform.gameObject, origin * 1.2f, 0.3f);
        for (int i = 0; i < transform.childCount; i++) {
            Debug.Log("aaaaaStopDestroyStart000");
            // Every child needs a MeshRenderer here. The shader is switched to GameManager's
            // TochangeShader before the alpha fade starts.
            transform.GetChild(i).GetComponent<MeshRenderer>().material.shader = GameManager._gameManager.TochangeShader;
            LeanTween.alpha(transform.GetChild(i).gameObject, 0, 0.3f);
        }
        Debug.Log("aaaaaStopDestroyStart11111");
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
        Debug.Log("aaaaaStopDestroyStart2222");
        yield return new WaitForSeconds(0.3f);

    }
}
