/*
 * Downloads three bundles at start-up and shows each one's progress on its own slider and text.
 * Awake finds the UI objects by name, and Start creates the three SaveDownload objects, which
 * begin downloading at once. Update polls each download every frame; when one reports success, its
 * flag is cleared and a coroutine loads the file from persistentDataPath as an asset bundle. The
 * button only toggles an image, and OnDisable stops all three download threads.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class Test : MonoBehaviour
{
    private bool isDone = false;
    private Slider slider;
    private Text text;
    private Slider slider1;
    private Text text1;
    private Slider slider2;
    private Text text2;
    private Button but;
    private Image img;
    private float progress;
    private string savePath;
    string url = "http://a.bundles.example/Unity/hj/v1/saveball.unity3d";
    string url1 = "http://a.bundles.example/Unity/hj/v1/hitball.unity3d";
    string url2 = "http://a.bundles.example/Unity/hj/v1/rollball.unity3d";
    private SaveDownload saveD;
    private SaveDownload saveD1;
    private SaveDownload saveD2;

    void Awake()
    {
        // GameObject.Find only sees active objects and returns null for a missing name, so
        // GetComponent throws unless an active object with exactly this name exists.
        slider = GameObject.Find("Slider").GetComponent<Slider>();
        text = GameObject.Find("Text").GetComponent<Text>();
        slider1 = GameObject.Find("Slider (1)").GetComponent<Slider>();
        text1 = GameObject.Find("Text (1)").GetComponent<Text>();
        slider2 = GameObject.Find("Slider (2)").GetComponent<Slider>();
        text2 = GameObject.Find("Text (2)").GetComponent<Text>();
        but = GameObject.Find("Button").GetComponent<Button>();
        img = GameObject.Find("Image").GetComponent<Image>();
    }

    // Start is called before the first frame update
    void Start()
    {
        but.onClick.AddListener(() => {
            SetPanel();
        });
        savePath = Application.persistentDataPath;
        Debug.Log("文件保存路径"+savePath);
        
        // All three files are saved into the same folder; their names come from the distinct URLs,
        // so they do not collide.
        saveD =new SaveDownload(url,savePath);
        saveD1 = new SaveDownload(url1,savePath);
        saveD2 = new SaveDownload(url2,savePath);
    }

    void SetPanel()
    {
        if(img.gameObject.activeSelf)
        {
            img.gameObject.SetActive(false);
        }
        else
        {
            img.gameObject.SetActive(true);
        }
    }

    void OnDisable()
    {
        print("OnDisable");
        // These downloads are created in Start, so this assumes Start ran before the component was
        // disabled.
        saveD.CloseThread();
        saveD1.CloseThread();
        saveD2.CloseThread();
    }

    void LoadLevel()
    {
        isDone = true;
    }

    void Update()
    {

        if (saveD != null)
        {
            slider.value = saveD.GetDownSize();
            // For example, a progress of 0.4567 shows as 45.67%.
            text.text = "资源加载中" + (slider.value * 100f).ToString("0.00") + "%";
            if (saveD.IsScuscess)
            {
                // Clearing the flag first means each bundle is loaded once, not again on every
                // later frame.
                saveD.IsScuscess = false;
                // Built from the same persistentDataPath and file name that the download wrote to.
                var assetBundleUrl = "file://" + Application.persistentDataPath + "/" + saveD.GetFileSuffixes();
                StartCoroutine(LoadScene(assetBundleUrl));
            }
        }

        if (saveD1 != null)
        {
            slider1.value = saveD1.GetDownSize();
            text1.text = "资源加载中" + (slider1.value * 100f).ToString("0.00") + "%";
            if (saveD1.IsScuscess)
            {
                saveD1.IsScuscess = false;
                var assetBundleUrl = "file://" + Application.persistentDataPath + "/" + saveD1.GetFileSuffixes();
                StartCoroutine(LoadScene(assetBundleUrl));
            }
        }

        if (saveD2 != null)
        {
            slider2.value = saveD2.GetDownSize();
            text2.text = "资源加载中" + (slider2.value * 100f).ToString("0.00") + "%";
            if (saveD2.IsScuscess)
            {
                saveD2.IsScuscess = false;
                var assetBundleUrl = "file://" + Application.persistentDataPath + "/" + saveD2.GetFileSuffixes();
                StartCoroutine(LoadScene(assetBundleUrl));
            }
        }
    }

    IEnumerator LoadScene(string url)
    {
        Debug.Log(url + "文件路径");
        UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(url);
        yield return request.SendWebRequest();
        // A null error means the bundle request succeeded; the loaded bundle itself is not kept.
        if(request.error == null)
        {                                  
            Debug.Log("加载资源");
        }
        else
        {
            Debug.Log("加载资源错误");
        }
    }
}
