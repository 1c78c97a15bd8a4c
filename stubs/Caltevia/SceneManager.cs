// Stand-in for the Caltevia template's scene flow (PianoGame): ProjectConstants.Scenes names the
// template's screens; SSSceneManager calls OnFirstSceneLoad once when it starts; SceneManager records
// and logs the screen and the popups opened (it loads no Unity scene: the template's screens are not
// part of this project).
using System.Collections.Generic;
using UnityEngine;

namespace Caltevia
{
    public static class ProjectConstants
    {
        public enum Scenes { SplashScreen, LivesPopup, IAP }
    }

    public class SSSceneManager : MonoBehaviour
    {
        bool firstLoadDone;

        protected virtual void Start()
        {
            if (firstLoadDone) return;
            firstLoadDone = true;
            OnFirstSceneLoad();
        }

        protected virtual void OnFirstSceneLoad() => Debug.Log("SSSceneManager: first scene load");
    }

    public class SceneManager : MonoSingleton<SceneManager>
    {
        /// <summary>The screen last opened with OpenScene, null before any.</summary>
        public ProjectConstants.Scenes? CurrentScene { get; private set; }
        /// <summary>The popups opened over the current screen, oldest first.</summary>
        public readonly List<ProjectConstants.Scenes> OpenPopups = new List<ProjectConstants.Scenes>();

        public void OpenScene(ProjectConstants.Scenes scene)
        {
            CurrentScene = scene;
            OpenPopups.Clear();
            Debug.Log("Caltevia.SceneManager: open scene " + scene);
        }

        public void OpenPopup(ProjectConstants.Scenes popup)
        {
            OpenPopups.Add(popup);
            Debug.Log("Caltevia.SceneManager: open popup " + popup);
        }
    }
}
