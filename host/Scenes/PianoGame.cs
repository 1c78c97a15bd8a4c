// The pianogame bundle's "ScenesManager" scene: the template's scene manager, the objects ReturnHome
// removes by name, and the home screen's two popup buttons (their onClick wired to OpenSpecifiedPopup
// in the inspector).

using Caltevia.TileMaster;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class PianoGame
    {
        public static void Register()
        {
            SceneManager.Register("ScenesManager", -1, () =>
            {
                new GameObject("ScenesManager", typeof(TileMasterSceneManager));
                new GameObject("ProfileHelper");
                new GameObject("HighScoreManager");
                var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
                foreach (var (name, popup) in new[] { ("LivesButton", Caltevia.ProjectConstants.Scenes.LivesPopup), ("IAPButton", Caltevia.ProjectConstants.Scenes.IAP) })
                {
                    var go = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button));
                    go.transform.SetParent(canvas.transform);
                    var button = go.AddComponent<PopupButton>();
                    typeof(PopupButton).GetField("popupScene", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(button, popup);
                    go.GetComponent<Button>().onClick.AddListener(button.OpenSpecifiedPopup);
                }
            }, "pianogame.unity3d");
        }
    }
}
