// The hub scene as the player builds it: the objects the hub code finds by name or type.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class Hub
    {
        public static void Register()
        {
            SceneManager.Register(Player.FirstScene, 0, () =>
            {
                new GameObject("MainSceneUI", typeof(MainSceneUI));
                new GameObject("ADManager", typeof(ADManager));
                new GameObject("PayManager", typeof(PayManager));
                new GameObject("ExitScript", typeof(ExitScript));
                new GameObject("MainSetSceneID", typeof(MainSetSceneID));
            });
        }
    }
}
