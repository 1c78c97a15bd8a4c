using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Gravity.ColorRoad;
using Gravity.DataBinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // HoleBall, entered from the hub as "holeball.unity3d%Game/HoleBall/Scenes/Start": the startup tasks
    // (save-version check, login, scene loading), then the game.
    public class HoleBallTests
    {
        const string Entry = "/Android/HoleBallBundle/holeball.unity3d%Game/HoleBall/Scenes/Start";

        // A view's end of a binding: records every value the source hands it.
        sealed class Recorder
        {
            public readonly List<object> Values = new List<object>();
            public object Value { get => null; set => Values.Add(value); }
        }

        static Recorder Bind(string path)
        {
            var recorder = new Recorder();
            BindingManager.Instance.AddBinding(new Binding(path, recorder, "Value"));
            return recorder;
        }

        static string ActiveScene => SceneManager.GetActiveScene().path;

        [Fact]
        public void Startup_runs_its_tasks_in_order_merges_their_shares_and_opens_the_next_scene() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            Host.Commands.Load(Entry);
            var progress = Bind("Startup.Progress");
            var button = Bind("Startup.ShowStartGameButton");
            var verify = Object.FindObjectOfType<VerifyGameDoc>();
            var login = Object.FindObjectOfType<GameLogin>();
            for (int i = 0; i < 30 && ActiveScene == "Game/HoleBall/Scenes/Start"; i++)
            {
                UnityEngine.Engine.Frame();
                Assert.True(verify.IsDone || login.Progress == 0f);
            }
            // Weights 1, 1, 2: nothing yet when the source is added; then the check's share 0.25, the login's at ConnectToServer (1/6 of 0.25), its
            // share added when the loading starts, the loading's 0.5 at its progress + 0.1, then 1.
            Assert.Equal(new[] { 0f, 0.25f, 0.25f + 0.25f / 6, 0.5f, 0.7f, 0.85f, 1f }, progress.Values.ConvertAll(v => (float)v).ToArray(), new FloatEq());
            Assert.Equal(new object[] { false, true }, button.Values);
            Assert.Equal("Game/HoleBall/Scenes/Login", ActiveScene);
            Assert.Null(BindingManager.Instance.GetSource("Startup"));
        });

        [Fact]
        public void StartupController_shares_by_weight_and_a_worker_without_a_task_keeps_its_share_until_the_end() => Sandbox.Run(() =>
        {
            UnityEngine.Engine.BuildDeferred(() =>
            {
                var startup = new GameObject("Startup").AddComponent<StartupController>();
                startup.configs = new[]
                {
                    new StartupController.TaskConfig { worker = new GameObject("A", typeof(VerifyGameDoc)), weight = 1 },
                    new StartupController.TaskConfig { worker = new GameObject("NoTask"), weight = 2 },
                    new StartupController.TaskConfig { worker = new GameObject("B", typeof(VerifyGameDoc)), weight = 1 },
                };
            });
            UnityEngine.Engine.Frame();
            var progress = Bind("Startup.Progress");
            UnityEngine.Engine.Frames(3);
            // Shares 0.25, 0.5, 0.25: after A the bar shows its share; the skipped worker's share shows only as the jump to 1.
            Assert.Equal(new object[] { 0.25f, 1f }, progress.Values);
        });

        [Fact]
        public void A_later_save_version_stops_startup_at_its_message_box_a_missing_or_current_one_passes() => Sandbox.Run(() =>
        {
            string path = Path.Combine(Application.persistentDataPath, "Version.json");
            Host.Player.Boot();
            Host.Commands.Load(Entry);
            UnityEngine.Engine.Frames(30);
            Assert.Equal("Game/HoleBall/Scenes/Login", ActiveScene);
            // Offline play marks the saves with this version, and that version passes the next start.
            Assert.Equal("1.0.0", SaveHelper.Load<Version>(path, EncryptionService.Instance).saveVersion);
            SceneManager.LoadScene("Game/HoleBall/Scenes/Start");
            UnityEngine.Engine.Frames(30);
            Assert.Equal("Game/HoleBall/Scenes/Login", ActiveScene);

            SaveHelper.Save(path, new Version { saveVersion = "1.0.1" }, EncryptionService.Instance);
            SceneManager.LoadScene("Game/HoleBall/Scenes/Start");
            UnityEngine.Engine.Frames(60);
            Assert.Equal("Game/HoleBall/Scenes/Start", ActiveScene);
            Assert.Equal(0f, Object.FindObjectOfType<GameLogin>().Progress);
            Assert.Equal("版本错误", GameObject.Find("UICanvas/MessageBoxYesNoPanel/Title").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Null(GameObject.Find("UICanvas/MessageBoxYesNoPanel/No"));
            Host.Commands.Click("UICanvas/MessageBoxYesNoPanel/Yes");
            Assert.True(UnityEngine.Engine.QuitRequested);
        });

        [Fact]
        public void Login_plays_offline_at_once_with_the_game_server_disabled_and_after_the_timeout_with_no_server_at_its_address()
        {
            Sandbox.Run(() =>
            {
                Host.Player.Boot();
                Host.Commands.Load(Entry);
                var login = Object.FindObjectOfType<GameLogin>();
                UnityEngine.Engine.Frames(7);
                Assert.True(login.IsDone);
                Assert.True(ConnectionController.Instance.DisableNetwork);
            });
            Sandbox.Run(() =>
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Host.Player.Boot();
                Host.Commands.Load(Entry);
                typeof(MasterServer).GetField("currentConfig", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MasterServer.Instance,
                    new MasterServer.Config { enableGameServer = true, gameServer = "127.0.0.1", gameServerPort = closedPort });
                var login = Object.FindObjectOfType<GameLogin>();
                UnityEngine.Engine.Seconds(4);
                Assert.False(login.IsDone);
                UnityEngine.Engine.Seconds(2);
                Assert.True(login.IsDone);
                Assert.True(ConnectionController.Instance.DisableNetwork);
                UnityEngine.Engine.Frames(10);
                Assert.Equal("Game/HoleBall/Scenes/Login", ActiveScene);
            });
        }

        [Fact]
        public void A_binding_hears_only_real_changes_and_a_removed_source_no_longer_resolves() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            Host.Commands.Load(Entry);
            UnityEngine.Engine.Frame();
            var startup = (StartupController)BindingManager.Instance.GetSource("Startup");
            var shown = Bind("Startup.ShowLoading");
            startup.ShowLoading = true;
            startup.ShowLoading = false;
            BindingManager.Instance.RemoveSource(startup);
            Assert.Null(BindingManager.Instance.GetSource("Startup"));
            startup.ShowLoading = true;
            Assert.Equal(new object[] { true, false }, shown.Values);
        });

        sealed class FloatEq : IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => Mathf.Abs(a - b) < 1e-4f;
            public int GetHashCode(float f) => 0;
        }
    }
}
