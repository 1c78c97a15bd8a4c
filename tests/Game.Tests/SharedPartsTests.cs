/*
 * xUnit tests that each run their body inside Sandbox.Run. Some boot the hub with Player.Boot and
 * advance engine time before checking the UI or the download state. Others build a download, a
 * text label or timers directly and drive them by hand.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Cross-promotion icons, bundle download, and the helpers with logic of their own.
    public class SharedPartsTests
    {
        [Fact]
        public void Off_a_device_the_hub_shows_no_promotion_icons() => Sandbox.Run(() =>
        {
            Player.Boot();
            Engine.Seconds(1);
            Assert.False(Commands.FindUi("Sprite/MainUI/n44").visible);
            var icons = GameObject.Find("IconManager").transform;
            Assert.False(icons.Find("bottomIcons").gameObject.activeSelf);
            Assert.False(icons.Find("topIcons").gameObject.activeSelf);
        });

        [Fact]
        public void A_download_that_the_server_answers_empty_finishes_with_an_empty_file() => Sandbox.Run(() =>
        {
            var download = new SaveDownload("http://a.bundles.example/Unity/hj/v1/hitball.unity3d", Application.persistentDataPath);
            // Polls up to 100 times at 50 ms, so the download gets about five seconds before the
            // assert below fails.
            for (int i = 0; i < 100 && !download.IsScuscess; i++) Thread.Sleep(50);
            Assert.True(download.IsScuscess);
            // The reported size is expected to be 1 even though the server sends zero bytes.
            Assert.Equal(1f, download.GetDownSize());
            Assert.Equal("5", download.GetGameIndex);
            Assert.Equal(0, new FileInfo(Path.Combine(Application.persistentDataPath, "hitball.unity3d")).Length);
        });

        [Fact]
        public void The_hub_runs_its_download_schedule_without_a_script_error() => Sandbox.Run(() =>
        {
            int errors = 0;
            // Counts any exception the engine reports while the schedule runs, so a script error
            // fails the assert below without stopping the test.
            Engine.OnException += _ => errors++;
            Player.Boot();
            Engine.Seconds(3);
            Assert.Equal(0, errors);
            Assert.Empty(CopyFile.Ins.GetDownPath());
        });

        [Fact]
        public void TextSpacing_moves_each_character_after_the_first_of_its_line() => Sandbox.Run(() =>
        {
            var go = new GameObject("label", typeof(RectTransform));
            var text = go.AddComponent<Text>();
            text.text = "ab\ncd";
            text.fontSize = 10;
            go.AddComponent<TextSpacing>()._textSpacing = 3;
            var stream = new List<UIVertex>();
            text.BuildMesh().GetUIVertexStream(stream);
            // Each character's quad adds six vertices to the stream, so character i starts at
            // index i * 6.
            float X(int character) => stream[character * 6].position.x;
            // Steps of 13 are 10 plus the spacing of 3. The newline still holds a quad at 26, and
            // c starts over at 0.
            Assert.Equal(new[] { 0f, 13f, 26f, 0f, 13f }, new[] { X(0), X(1), X(2), X(3), X(4) });
        });

        [Fact]
        public void A_timer_that_ignores_the_time_scale_runs_while_the_game_is_paused() => Sandbox.Run(() =>
        {
            var scaled = new Timer(1f);
            var unscaled = new Timer(1f, true);
            Time.timeScale = 0;
            // With timeScale at 0 only the unscaled timer advances. NormalizedTime is expected to
            // be exactly 1 after it ends.
            for (int i = 0; i < 61; i++) { Engine.Frame(); scaled.Update(); unscaled.Update(); }
            Assert.False(scaled.IsEnd);
            Assert.True(unscaled.IsEnd);
            Assert.Equal(1f, unscaled.NormalizedTime);
        });
    }
}
