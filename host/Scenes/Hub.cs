// The hub scene as the player builds it: the objects the hub code finds by name or type.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class Hub
    {
        public static void Register()
        {
            SceneManager.Register(Player.FirstScene, 0, Build);
        }

        internal static void Build()
        {
            new GameObject("MainSceneUI", typeof(MainSceneUI));
            new GameObject("ADManager", typeof(ADManager));
            new GameObject("PayManager", typeof(PayManager));
            new GameObject("ExitScript", typeof(ExitScript));
            new GameObject("MainSetSceneID", typeof(MainSetSceneID));
            // Every game's bundle ships in StreamingAssets, so none is downloaded.
            var copy = new GameObject("CopyFile").AddComponent<CopyFile>();
            copy.SaveBall = copy.FallBall = copy.HitBall = copy.HoleBall = copy.PianoGame = copy.Ixbedor = copy.RollBall = true;
            var icons = new GameObject("IconManager", typeof(IconManager));
            var bottom = new GameObject("bottomIcons", typeof(RectTransform));
            bottom.transform.SetParent(icons.transform);
            var top = new GameObject("topIcons", typeof(RectTransform));
            top.transform.SetParent(icons.transform);
            for (int i = 1; i <= 6; i++)
                new GameObject("Icon0" + i, typeof(Image), typeof(Button)).transform.SetParent((i <= 4 ? bottom : top).transform);
        }
    }
}
