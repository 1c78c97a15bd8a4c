/*
 * Fades out an obstacle that BulletScript knocked out. OnEnable runs as soon as the component is
 * added; it detaches the obstacle and gives its materials GameManager.TochangeShader. Start then
 * disables the collider, doubles the obstacle's scale while fading it, and destroys it after 0.5
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleDestroy : MonoBehaviour
{

    void OnEnable()
    {
        Debug.Log("aaaaObstacleDestroyOnEnable000");
        transform.parent = null;
        Debug.Log("aaaaObstacleDestroyOnEnable111");
        // Renderer.materials returns this renderer's own material instances, so other obstacles
        // that share these materials keep their shader.
        foreach (Material item in GetComponent<MeshRenderer>().materials)
        {
            Debug.Log("aaaaObstacleDestroyOnEnable2222");
             item.shader = GameManager._gameManager.TochangeShader;
        }

    }
    IEnumerator Start()
    {
        Debug.Log("aaaaObstacleDestroyOnEnable3333");
        GetComponent<Collider>().enabled = false;
        Vector3 defaultSize = transform.localScale;
        Debug.Log("aaaaObstacleDestroyOnEnable4444");
        LeanTween.scale(gameObject, defaultSize * 2.0f, 0.5f);
        LeanTween.alpha(gameObject, 0, 0.3f);
        Debug.Log("aaaaObstacleDestroyOnEnable5555");
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
        Debug.Log("aaaaObstacleDestroyOnEnable6666");
    }
}
