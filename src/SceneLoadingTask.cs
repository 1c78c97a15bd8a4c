/*
 * Loads a named scene in the background as an ITask. Activation is held back until loading reaches
 * the point where Unity pauses, and then the scene is allowed to activate and the task reports
 * done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadingTask : MonoBehaviour, ITask
{
    public bool enableDebug;
    public string sceneName;

    private bool done;
    private AsyncOperation async;

    public float Progress
    {
        get
        {
            if (done)
            {
                return 1.0f;
            }

            // Unity stops at 0.9 while activation is held, so adding 0.1 maps that point to 1.0;
            // for example, 0.45 reports 0.55.
            return Mathf.Clamp01(async.progress + 0.1f);
        }
    }

    public bool IsDone
    {
        get { return done; }
    }

    private void Update()
    {
        // Fires once, at 0.9, which is where loading halts while activation is disabled.
        if (async != null && async.progress >= 0.9f && !done)
        {
            if (enableDebug)
                Debug.LogFormat("Activate scene {0}", sceneName);

            async.allowSceneActivation = true;
            done = true;
        }
    }

    public void ActiveTheSceneLoadedJustNow()
    {
        if (async == null)
        {
            return;
        }

        async.allowSceneActivation = true;
    }

    public void StartTask()
    {
        StartCoroutine(LoadScene());
    }

    private IEnumerator LoadScene()
    {
        Application.backgroundLoadingPriority = ThreadPriority.High;
        async = SceneManager.LoadSceneAsync(sceneName);
        // Holding activation lets Update decide when the new scene replaces the current one.
        async.allowSceneActivation = false;
        yield return async;
    }
}
