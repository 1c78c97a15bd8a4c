// The rollball bundle's "Main" scene: the menu with the texts RollBallLang fills and its title logo, and
// Onclick with its exit panel.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Registers the "Main" scene; the callback builds a canvas with the title art, a Text for each
    /// RollBallLang field and the hidden exit panel, with the scene tied to the rollball.unity3d
    /// bundle.
    /// </summary>
    public static class RollBall
    {
        public static void Register()
        {
            SceneManager.Register("Main", -1, () =>
            {
                var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
                // Makes a GameObject with the given components and parents it; SetParent keeps
                // world position, which is the origin for every object made here.
                GameObject Child(string name, Transform parent, params System.Type[] types)
                {
                    var go = new GameObject(name, types);
                    go.transform.SetParent(parent);
                    return go;
                }
                // TitleLogo is nested one level down, under an empty TitleUI, not placed directly
                // on the canvas.
                Child("TitleLogo", Child("TitleUI", canvas.transform).transform, typeof(Image));
                var lang = canvas.AddComponent<RollBallLang>();
                // Each public instance field declared on RollBallLang itself gets a Text child
                // named after the field; SetValue throws for a field whose type cannot hold a
                // Text.
                foreach (var f in typeof(RollBallLang).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                    f.SetValue(lang, Child(f.Name, canvas.transform, typeof(Text)).GetComponent<Text>());
                var exitPanel = Child("ExitUI", canvas.transform);
                // The exit panel starts hidden and reaches Onclick only through its UI field.
                exitPanel.SetActive(false);
                canvas.AddComponent<Onclick>().UI = exitPanel;
            }, "rollball.unity3d");
        }
    }
}
