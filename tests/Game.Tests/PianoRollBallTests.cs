using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // PianoGame (7) and RollBall (4), opened through the hub's own entry (the host's "game N").
    public class PianoRollBallTests
    {
        // Returns the player's log from the hub on: the hub turns the log off outside its test channels, so it is
        // turned on again here; the template's scene manager logs each screen and popup it opens.
        static StringWriter OpenFromHub(string id)
        {
            Player.Boot();
            var log = new StringWriter();
            Debug.Output = log;
            Debug.unityLogger.logEnabled = true;
            Commands.Game(id);
            Engine.Seconds(0.3f);
            return log;
        }

        static int Lines(StringWriter log, string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);

        [Fact]
        public void PianoGame_opens_on_its_splash_screen_and_its_home_button_returns_to_the_hub() => Sandbox.Run(() =>
        {
            var log = OpenFromHub("7");
            Assert.Equal("ScenesManager", SceneManager.GetActiveScene().name);
            Assert.Equal(1, Lines(log, "Caltevia.SceneManager: open scene SplashScreen"));

            Commands.Click("Top/ReturnHome/n0");
            Engine.Frames(2);
            Assert.Equal(Player.FirstScene, SceneManager.GetActiveScene().path);
            Assert.Null(GameObject.Find("ScenesManager"));
        });

        [Fact]
        public void A_popup_button_opens_its_popup_only_when_the_home_video_is_ready() => Sandbox.Run(() =>
        {
            var log = OpenFromHub("7");
            Commands.Click("Canvas/LivesButton");
            Commands.Sdk("home_mfzs_ready_success");
            Assert.Equal(1, Lines(log, "Caltevia.SceneManager: open popup LivesPopup"));

            // A video that is not ready ends the request: a later readiness opens nothing.
            Commands.Click("Canvas/IAPButton");
            Commands.Sdk("home_mfzs_ready_fail");
            Commands.Sdk("home_mfzs_ready_success");
            Assert.Equal(0, Lines(log, "Caltevia.SceneManager: open popup IAP"));
            Assert.Equal(1, Lines(log, "Caltevia.SceneManager: open popup LivesPopup"));
        });

        [Fact]
        public void The_back_key_in_RollBall_closes_its_own_exit_panel_and_opens_the_hub_dialog() => Sandbox.Run(() =>
        {
            OpenFromHub("4");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            var onclick = Object.FindObjectOfType<Onclick>();
            onclick.UI.SetActive(true);
            Time.timeScale = 0;

            new Commands(System.IO.TextWriter.Null).Run("key Escape");
            Assert.False(onclick.UI.activeSelf);
            Assert.NotNull(Commands.FindUi("ExitUI2"));
        });

        [Fact]
        public void The_exit_dialog_exit_button_takes_RollBall_back_to_the_hub() => Sandbox.Run(() =>
        {
            OpenFromHub("4");
            var commands = new Commands(System.IO.TextWriter.Null);
            commands.Run("key Escape");
            commands.Run("click ExitUI2/exitBtn");
            Engine.Frames(3);
            Assert.Equal(Player.FirstScene, SceneManager.GetActiveScene().path);
            Assert.Null(Object.FindObjectOfType<UIManager_RollBall>());

            Commands.Game("5");
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        });
    }
}
