/*
 * Starts loading the MainMenu scene as soon as this object starts, and publishes the load progress
 * to bindings under the name StartLogin.
 */
using Gravity.DataBinding;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartLogin : BindableMonoBehaviour
{
    private const string BindName = "StartLogin";

    private float progress = 0.0f;
    private AsyncOperation async;
    public float Progress
    {
        get { return this.progress; }
        set { this.SetProperty(ref this.progress, value); }
    }

    private void Start()
    {
        Progress = 0.1f;
        async = SceneManager.LoadSceneAsync("MainMenu");

        this.InitializeCommand();

        BindingManager.Instance.AddSource(this, BindName);
    }

    private void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
    }

    private void Update()
    {
        // Recomputed every frame. The 0.1 offset makes a load paused at 0.9 show as complete, and
        // Progress reads 0 until the operation exists.
        Progress = async != null ? Mathf.Clamp01(async.progress + 0.1f) : 0.0f;
    }

    private void InitializeCommand()
    {
    }
}
