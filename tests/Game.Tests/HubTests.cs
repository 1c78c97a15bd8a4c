/*
 * Checks the hub as the program starts it: the FairyGUI MainUI and its game list filtered by a
 * stored config, the video readiness flag, scene loading with its progress bar, the exit dialogs,
 * ad muting and the remove-ads purchase. Tests read a private field by reflection and call SDK and
 * payment callbacks directly. Their asserts check the PlayerPrefs keys the hub writes: config,
 * SceneIndex and IsPay.
 */
using System.Reflection;
using FairyGUI;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The hub as the program starts it: MainSceneUI, MainSceneSp, ExitScript, ADManager and PayManager.
    public class HubTests
    {
        /// <summary>
        /// Looked up on each access. A reference held across a scene load can be disposed, and the
        /// loading test checks exactly that.
        /// </summary>
        static GComponent MainUI => Commands.FindUi("Sprite/MainUI") as GComponent;

        [Fact]
        public void The_hub_opens_with_the_filtered_game_list_and_takes_in_the_video_readiness() => Sandbox.Run(() =>
        {
            Player.Boot();
            Engine.Seconds(0.5f);
            var list = MainUI.GetChild("n40").asCom;
            for (int i = 0; i < list.numChildren; i++) Assert.False(list.GetChildAt(i).visible);
            // The host refuses taps on hidden or untouchable items and names the blocking ancestor
            // in the message.
            var refused = Assert.Throws<System.InvalidOperationException>(() => Commands.Click("Sprite/MainUI/n40/#0/n42"));
            Assert.Equal("Sprite/MainUI/n40/#0/n42 is under GameItem, which is hidden or not touchable", refused.Message);
            // The platform's default config "1" holds no game the hub's filter keeps.
            Assert.Equal("", PlayerPrefs.GetString("config"));
            // A default of -1 tells an unset SceneIndex apart from the 0 the hub stored.
            Assert.Equal(0, PlayerPrefs.GetInt("SceneIndex", -1));

            // Reads MainSceneUI's private ui field, then the private Aaward_video flag on it. The
            // flag follows the last readiness event.
            var ui = typeof(MainSceneUI).GetField("ui", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Object.FindObjectOfType<MainSceneUI>());
            var ready = typeof(MainSceneSp).GetField("Aaward_video", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.False((bool)ready.GetValue(ui));
            Commands.Sdk("award_video_ready_success");
            Assert.True((bool)ready.GetValue(ui));
            Commands.Sdk("award_video_ready_fail");
            Assert.False((bool)ready.GetValue(ui));
        });

        [Fact]
        public void A_stored_config_of_one_game_opens_that_game_directly() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetString("config", "1,6");
            Player.Boot();
            Engine.Seconds(1);
            Assert.Equal("Game/RunBall/MainScene", SceneManager.GetActiveScene().path);
            // From "1,6" the hub keeps "6", opens RunBall directly, stores SceneIndex 1 and sets
            // PlaqueAd to "level_fail".
            Assert.Equal("6", PlayerPrefs.GetString("config"));
            Assert.Equal(1, PlayerPrefs.GetInt("SceneIndex"));
            Assert.Equal("level_fail", PayManager.PlaqueAd);
        });

        [Fact]
        public void LoadScene_loads_the_bundle_and_the_scene_driving_the_bar_to_full_and_hiding_the_hub() => Sandbox.Run(() =>
        {
            Player.Boot();
            var hub = MainUI;
            var bar = hub.GetChild("bar").asProgress;
            Commands.Game("1");
            Assert.Equal("saveball.unity3d", PayManager.ab.name);
            Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
            // The bar is already full when the call returns. The hub itself is gone half a second
            // later.
            Assert.Equal(100, (int)bar.value);
            Engine.Seconds(0.5f);
            Assert.True(hub.isDisposed);
        });

        [Fact]
        public void The_back_key_opens_the_exit_dialog_of_the_scene_and_cancel_closes_it_and_a_game_drops_the_hub_listeners() => Sandbox.Run(() =>
        {
            Player.Boot();
            var commands = new Commands(System.IO.TextWriter.Null);
            commands.Run("key Escape");
            Assert.NotNull(Commands.FindUi("Guide/ExitUI"));
            // The hub's exit dialog pauses the game with a time scale of 0. Cancel restores 1.
            Assert.Equal(0f, Time.timeScale);
            commands.Run("click Guide/ExitUI/cancelBtn");
            Assert.Null(Commands.FindUi("Guide/ExitUI"));
            Assert.Equal(1f, Time.timeScale);

            // In a game opened from a hub of several games, the back key gives the second dialog; the hub's
            // own listeners went with it (its unlock video pays nothing here).
            Commands.Game("3");
            Commands.Sdk("award_video_video_success");
            // MainGold staying 0 shows the hub's reward handler no longer runs once a game is
            // open.
            Assert.Equal(0, MainManager.Instance.MainGold);
            commands.Run("key Escape");
            Assert.NotNull(Commands.FindUi("ExitUI2"));
            commands.Run("click ExitUI2/cancelBtn");
            Assert.Null(Commands.FindUi("ExitUI2"));
        });

        [Fact]
        public void The_remove_ads_purchase_stays_unpaid_until_the_payment_callback_says_so() => Sandbox.Run(() =>
        {
            Player.Boot();
            Engine.Seconds(0.5f);
            var buy = MainUI.GetChild("n21");
            // Off a device there is no fee information, so the button is hidden; its handler is attached.
            Assert.False(buy.visible);
            // onClick.Call runs the handler even though the button is hidden, opening panel n34.
            buy.onClick.Call();
            Assert.True(MainUI.GetChild("n34").visible);
            Commands.Click("Sprite/MainUI/n33");
            Assert.False(MainUI.GetChild("n34").visible);
            // The buy button went with the panel.
            var refused = Assert.Throws<System.InvalidOperationException>(() => Commands.Click("Sprite/MainUI/n30"));
            Assert.Equal("Sprite/MainUI/n30 is hidden with its group n34", refused.Message);
            buy.onClick.Call();
            Commands.Click("Sprite/MainUI/n30");
            Engine.Seconds(1);
            // Tapping n30 alone never sets IsPay, even after a second.
            Assert.Equal(0, PlayerPrefs.GetInt("IsPay"));

            PayManager.Instance.PayCheckCallBack("1Pay_success");
            // Only the callback sets IsPay to 1 and hides panels n34 and n22.
            Assert.Equal(1, PlayerPrefs.GetInt("IsPay"));
            Assert.False(MainUI.GetChild("n34").visible);
            Assert.False(MainUI.GetChild("n22").visible);
        });

        [Fact]
        public void OpenAd_mutes_the_sound_only_for_unlisted_ads_and_only_1Pay_success_marks_the_purchase() => Sandbox.Run(() =>
        {
            Player.Boot();
            var music = new GameObject("music").AddComponent<AudioSource>();
            // "game_in" leaves the AudioSource made above unmuted. "award_video" mutes it, and the
            // video's fail answer unmutes it.
            ADManager.Instance.OpenAd("game_in");
            Assert.False(music.mute);
            ADManager.Instance.OpenAd("award_video");
            Assert.True(music.mute);
            ADManager.Instance.VideoCallBack("award_video_video_fail");
            Assert.False(music.mute);

            PayManager.Instance.PayCheckCallBack("2Pay_success");
            // Any other prefix before Pay_success leaves IsPay at 0.
            Assert.Equal(0, PlayerPrefs.GetInt("IsPay"));
        });
    }
}
