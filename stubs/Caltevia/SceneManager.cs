// Stand-in for the Caltevia template's scene flow (PianoGame): ProjectConstants.Scenes names the
// template's screens; SSSceneManager calls OnFirstSceneLoad once when it starts; SceneManager logs the
// screen and the popups opened (it loads no Unity scene: the template's screens are not part of this
// project).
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
        public void OpenScene(ProjectConstants.Scenes scene) => Debug.Log("Caltevia.SceneManager: open scene " + scene);

        public void OpenPopup(ProjectConstants.Scenes popup) => Debug.Log("Caltevia.SceneManager: open popup " + popup);
    }
}
