// HoleBall's scenes as the player builds them from its bundle "holeball.unity3d": Start (the startup tasks),
// Login (StartLogin's loading screen) and MainMenu (the game: menus, levels, settlement), with the objects,
// components and inspector values the scripts look up.
using Gravity.ColorRoad;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class HoleBall
    {
        const string Bundle = "holeball.unity3d";

        public static void Register()
        {
            SceneManager.Register("Game/HoleBall/Scenes/Start", -1, () =>
            {
                new GameObject("MasterServer", typeof(MasterServer));
                var verify = new GameObject("VerifyGameDoc").AddComponent<VerifyGameDoc>();
                verify.messageBoxName = "MessageBoxYesNoPanel";
                var login = new GameObject("GameLogin").AddComponent<GameLogin>();
                var loading = new GameObject("SceneLoadingTask").AddComponent<SceneLoadingTask>();
                loading.sceneName = "Game/HoleBall/Scenes/Login";
                login.loadingTask = loading;
                var startup = new GameObject("StartupController").AddComponent<StartupController>();
                startup.loadingTask = loading;
                startup.configs = new[] { Task(verify, 1), Task(login, 1), Task(loading, 2) };
                MessageBox(new GameObject("UICanvas", typeof(MessageBoxManager)).transform, "MessageBoxYesNoPanel");
            }, Bundle);

            SceneManager.Register("Game/HoleBall/Scenes/Login", -1, () => new GameObject("StartLogin", typeof(StartLogin)), Bundle);
        }

        static StartupController.TaskConfig Task(Component worker, float weight)
            => new StartupController.TaskConfig { worker = worker.gameObject, weight = weight };

        static GameObject Child(Transform parent, string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            return go;
        }

        static void MessageBox(Transform canvas, string name)
        {
            var box = Child(canvas, name);
            Child(box.transform, "Title", typeof(Text));
            Child(box.transform, "Message", typeof(Text));
            Child(box.transform, "Yes", typeof(Button), typeof(Text));
            Child(box.transform, "No", typeof(Button), typeof(Text));
            box.SetActive(false);
        }
    }
}
