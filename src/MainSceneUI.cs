/*
 * Sets up the loading scene and switches to another scene when asked. Start sets input and UI
 * scaling and subscribes loadScene1 to the "LoadScene" event, which OnDestroy removes again. The
 * event data names an optional asset bundle and a scene, which LoadScene2 loads while filling the
 * progress bar of the MainSceneSp view. The loaded bundle is parked in PayManager.ab, so the next
 * Start of this component unloads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSceneUI : MonoBehaviour
{
	private MainSceneSp ui;
	private AsyncOperation async;
	string sceneName;
	private float progressValue = 0;

	private bool IsBundle = false;
	private int PathIndex;
	List<string> FilePath;

	/// <summary>
	/// AndroidManager is added and initialised in Awake so that it is ready before any Start method
	/// runs.
	/// </summary>
	void Awake()
	{
		//添加AndroidManager组件
		this.gameObject.AddComponent<AndroidManager>();
		//初始化
		AndroidManager.Init();
	}

	void Start()
	{
		Input.multiTouchEnabled = false;//禁止多点触控
		FairyGUI.GRoot.inst.SetContentScaleFactor(640, 1136, FairyGUI.UIContentScaler.ScreenMatchMode.MatchWidth);//设置基础大小

		EventManager.GetInstance.AddEventListener("LoadScene", loadScene1);
		ui = new MainSceneSp();

		// Unload(true) also destroys the assets that were loaded from the bundle, so it only runs
		// once the scene that used them has been replaced.
		if (PayManager.ab != null)
		{
			PayManager.ab.Unload(true);
			PayManager.ab = null;
		}

		Debug.unityLogger.logEnabled = PayManager.isDebuging;
	}

	
	void OnDestroy()
	{
		EventManager.GetInstance.RemoveEventListener("LoadScene", loadScene1);
	}

	void loadScene1(object _data)
	{
		sceneName = _data.ToString();
		Debug.Log("fffffffffffffffffffffffffffffffffffffff" + sceneName);
		// The data is appended straight to streamingAssetsPath, so any path separator must come
		// from the data itself. Its text before '%' is the bundle path and the text after it is
		// the scene name, so the data must contain '%'.
		string path = Application.streamingAssetsPath + sceneName;
		StartCoroutine(LoadScene2(path));
	}

    void GetPath(string sceneName)
	{
		Debug.Log(sceneName);
		FilePath = new List<string>();
	
		Debug.Log("文件内容:+" + sceneName);

		PathIndex = Array.IndexOf(CopyFile.PathF,sceneName);
		Debug.Log("当前文件下标++：" + PathIndex);
		FilePath.Add(Application.streamingAssetsPath + CopyFile.PathF[PathIndex]);
		FilePath.Add(Application.persistentDataPath +CopyFile.PathF1[PathIndex]);
	}

	IEnumerator LoadScene2(string path)
	{
		AssetBundle thisAssetBundel = null;
		 string[] GamePath = path.Split('%');

			Debug.Log(GamePath[0]);
		if (GamePath[0].Contains(".unity3d"))
		{
			thisAssetBundel = AssetBundle.LoadFromFile (GamePath[0]);
		}
		Debug.Log(GamePath[1]);

		PayManager.ab = thisAssetBundel;
		yield return thisAssetBundel;
		//异步场景切换
		async = SceneManager.LoadSceneAsync(GamePath[1]);
		//阻止当前场景切换 当过度场景加载完成
		async.allowSceneActivation = false;
		//不断获取当前跳转的场景环境
		while (!async.isDone)
		{
			// While allowSceneActivation is false, progress stops at 0.9, and 0.9 × 1.12 = 1.008
			// reaches the activation branch. Lower values only move the bar, for example 0.5 ×
			// 1.12 × 100 = 56.
			progressValue = async.progress * 1.12f;
			//进度值
			if (progressValue >= 1)
			{
				Debug.Log("大于");
				if (ui.hasDispose == false)
				{
					Debug.Log("大于22222222222222222" + progressValue * 100);
					ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
					Invoke("SetSceneIndex", 0.1f);
				}
				
				Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
				async.allowSceneActivation = true;
				ui.hide();
				ADInstance.Instance.IsScene = false;
			}
			else
			//在scrollbar显示进度条
			{
				ui.mainView.GetChild("bar").asProgress.value = progressValue * 100;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	void SetSceneIndex()
	{
	}
}
