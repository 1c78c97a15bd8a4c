/*
 * Loads an asset bundle and then a scene by name asynchronously while driving a FairyGUI progress
 * bar. It also reassigns the shader of every material under a GameObject by looking each one up by
 * name, which the constructor runs on the object it is given. The progress UI is created only in
 * loadScene1, so that must run before LoadReallyScene touches the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using FairyGUI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class TestLoadScene
{
    private MainSceneSp ui;
    public TestLoadScene(GameObject obj)
    {
        SetAllMaterialShader(obj);
    }
    private void Start()
    {
      
    }
    string sceneName;
    private void loadScene1(object _data)
    {
        ui = new MainSceneSp();
        Debug.Log("fffffffffffffffffffffffffffffffffffffff" + sceneName);
        // sceneName is logged before it is assigned, so the log shows the previous value.
        sceneName = _data.ToString();
        string scenePath = Application.streamingAssetsPath + sceneName;

    }

    AsyncOperation async;
    float progressValue = 0;
    /// <summary>
    /// The path holds a bundle URL and a scene name joined by '%', as in A%B. Without a '%',
    /// GamePath[1] throws.
    /// </summary>
    public IEnumerator LoadReallyScene(string path)
    {
        Debug.Log(path);
        string[] GamePath = path.Split('%');
        Debug.Log(GamePath[0]);
        Debug.Log(GamePath[1]);

        WWW bundle = new WWW(GamePath[0]);
        yield return bundle;
        if (bundle.error == null)
        {
            AssetBundle ab = bundle.assetBundle;
            //进度条处理
            async = SceneManager.LoadSceneAsync(GamePath[1]);
            // While activation is held, Unity reports progress no higher than 0.9 and isDone stays
            // false until activation is allowed below.
            async.allowSceneActivation = false;
            while (async.isDone == false)
            {
                // The 1.12 factor lets the capped 0.9 cross the threshold: 0.9 * 1.12 = 1.008,
                // which sets the bar to about 100.8 and triggers activation. Without it, the loop
                // would not end.
                progressValue = async.progress * 1.12f;
                Debug.Log(progressValue);
                if (progressValue >= 1)
                {
                    Debug.Log("大于");
                    // Once past the threshold, activation and ui.hide() repeat every frame until
                    // isDone. The hasDispose check keeps the bar write away from a disposed view.
                    if (!ui.hasDispose)
                    {
                        Debug.Log("大于22222222222222222" + progressValue * 100);
                        ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
                    }
                    async.allowSceneActivation = true;
                    ui.hide();
                }
                else
                {
                    ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
                }

                yield return null;

            }

            yield return ab;
        }
        else
        {
            Debug.LogError(bundle.error);
        }
    }

    //==============================
    //设置所有shader MeshRenderer
    //==============================
    public static void SetAllMaterialShader(UnityEngine.Object obj)
    {
        // Unity's object check returns early for null or destroyed objects. Otherwise obj must be
        // a GameObject, because the cast result is used without a check.
        if (!obj) return;
        UnityEngine.GameObject o = obj as UnityEngine.GameObject;
        // Inactive children are not returned by default, so their renderers keep their shaders.
        Transform[] allTrans = o.GetComponentsInChildren<Transform>();

        foreach (Transform transform in allTrans)
        {
            MeshRenderer spriterender = transform.gameObject.GetComponent<MeshRenderer>();
            if (spriterender != null)
            {
                foreach (var mate in spriterender.materials)
                {
                    if (mate != null)
                    {
                        // Reading materials gives this renderer its own material instances. Each
                        // one gets the shader that Shader.Find returns for the same name.
                        mate.shader = Shader.Find(mate.shader.name);
                    }
                }
            }
        }

        foreach (Transform transform in allTrans)
        {
            ParticleSystem spriterender = transform.gameObject.GetComponent<ParticleSystem>();
            if (spriterender != null)
            {
                // For particle systems, the materials come from the Renderer on the same object.
                foreach (var mate in spriterender.GetComponent<Renderer>().materials)
                {
                    if (mate != null)
                    {
                        mate.shader = Shader.Find(mate.shader.name);
                    }
                }
            }
        }
        foreach (Transform transform in allTrans)
        {
            TrailRenderer spriterender = transform.gameObject.GetComponent<TrailRenderer>();
            if (spriterender != null)
            {
                Debug.Log("bbbbbbbbbbbbbbbbbbb");
                foreach (var mate in spriterender.materials)
                {
                    if (mate != null)
                    {
                        mate.shader = Shader.Find(mate.shader.name);
                    }
                }
            }
        }
    }
    void Update()
    {

    }
}
