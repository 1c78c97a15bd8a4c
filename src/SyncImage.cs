/*
 * Downloads an image by URL and shows it on a UI Image. The download runs as a coroutine on one
 * hidden object, which is made on first use and kept across scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 异步下载网络图片并显示到 Image 上，下载失败时保持原图
/// </summary>
public class SyncImage : MonoBehaviour
{
    private static SyncImage _instance;
    public static SyncImage Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SyncImage");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SyncImage>();
            }
            return _instance;
        }
    }

    public void SetAsyncImage(string url, Image image)
    {
        if (string.IsNullOrEmpty(url) || image == null)
        {
            return;
        }
        StartCoroutine(DownloadImage(url, image));
    }

    IEnumerator DownloadImage(string url, Image image)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log("图片下载失败 " + url + " " + request.error);
            yield break;
        }
        // The 2x2 size is only a start; LoadImage resizes the texture to the decoded PNG or JPG.
        Texture2D texture = new Texture2D(2, 2);
        // The image is checked again because it may have been destroyed during the download. If
        // LoadImage returns false, the old sprite stays.
        if (image != null && texture.LoadImage(request.downloadHandler.data))
        {
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
