/*
 * Drives the AxeHit mini-game end to end through the host. Each test sets PlayerPrefs, boots the
 * player and opens the menu from the hub. It then taps, clicks, steps engine time and feeds SDK
 * answers, and checks the scene, the UI texts and the saved keys. Throw turns a world point into
 * the screen tap that aims an axe there, and ThrowAt leads a moving object before calling Throw.
 * Stage and ThrowForRedPacket boot the player themselves, so any PlayerPrefs a test depends on
 * must be set before calling them. Time moves only through Engine.Frame, Frames and Seconds, so
 * every delayed effect is checked after an explicit wait.
 */
using AxeHit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // AxeHit as the host builds it (host/Scenes/AxeHit.cs): a stage's boards stand at z -4 in front of an
    // orthographic camera (size 5); a tap at world (x, y) throws an axe that flies along z at (x, y).
    public class AxeHitTests
    {
        /// <summary>
        /// World y, at x 0, of the first stage's parts. In that stage a throw at Wood sticks in the
        /// log, at Target clears the stage, at Danger loses it and at Wall drops the axe off.
        /// </summary>
        const float Wood = 1.5f, Target = -0.5f, Danger = -3f, Wall = 3f;

        // A finger on the screen point whose thrown axe flies at world (x, y) (GameController lowers it by 0.6).
        static void Throw(float x, float y)
        {
            // The host screen is 640 by 1136 pixels, so the orthographic camera's half-width is 5
            // times this aspect. Each world coordinate is mapped from [-half, half] onto the pixel
            // range, and y gets the 0.6 back.
            float aspect = 640f / 1136f;
            // Worked example: Throw(0, Wood) taps at (320, ((1.5 + 0.6) / 5 + 1) * 568) = (320,
            // 806.56).
            Input.Enqueue(new Input.State { finger = new Vector2((x / (5f * aspect) + 1f) * 320f, ((y + 0.6f) / 5f + 1f) * 568f) });
            // Two frames pass after the tap, so an axe the throw spends already shows in
            // Canvas/AxeNum when Throw returns, as the asserts right after it rely on.
            Engine.Frames(2);
        }

        // Aims where a moving object will be when the axe gets there (the axe flies at 5 a second from
        // z -9), waiting while that point lies outside the area the object bounces in.
        static void ThrowAt(Transform t)
        {
            while (true)
            {
                // The object's speed is one frame's movement divided by Engine.Step. The lead time
                // is (z + 8.75) / 5 seconds plus the two frames Throw spends. For an object at z
                // -4 that is 0.95 s plus two steps.
                Vector3 p0 = t.position;
                Engine.Frame();
                Vector3 at = t.position + (t.position - p0) / Engine.Step * ((t.position.z + 8.75f) / 5f + 2 * Engine.Step);
                // Outside this box another frame passes and the aim is taken again, so ThrowAt
                // returns only once it has thrown.
                if (Mathf.Abs(at.x) < 2.3f && at.y > -3.4f && at.y < 2.4f) { Throw(at.x, at.y); return; }
            }
        }

        static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
        static string Text(string path) => Get<UnityEngine.UI.Text>(path).text;
        /// <summary>
        /// A path counts as shown only when GameObject.Find resolves it.
        /// </summary>
        static bool Active(string path) => GameObject.Find(path) != null;
        static AxeHit.ButtonCanvas Bc => Object.FindObjectOfType<AxeHit.ButtonCanvas>();
        static string SceneName => SceneManager.GetActiveScene().name;
        /// <summary>
        /// A host click on a uGUI button. As the level-select test shows, a refused tap throws
        /// InvalidOperationException carrying the Selectable's reason.
        /// </summary>
        static void Click(string path) => Host.Commands.Click(path);

        // The hub's own entry for AxeHit (the host's "game AxeHit": goAxeHit).
        static void OpenMenu()
        {
            Host.Commands.Game("AxeHit");
            Engine.Frames(2);
        }

        // From the program's start, the menu's Play: the stage after the saved AXE_HIT_Passed.
        static void Stage()
        {
            Host.Player.Boot();
            OpenMenu();
            Click("Canvas/Play");
            // Two frames let the stage scene load and set its texts before the caller asserts on
            // them.
            Engine.Frames(2);
        }

        [Fact]
        public void Menu_shows_stage_best_score_gold_and_cash_toggles_mute_plays_the_current_stage_and_goes_back_to_the_hub() => Sandbox.Run(() =>
        {
            // Two stages passed means the menu offers stage 3, and Play loads scene 3.
            PlayerPrefs.SetInt("AXE_HIT_Passed", 2);
            PlayerPrefs.SetInt("AXE_HIT_BestScore", 40);
            PlayerPrefs.SetInt("MainGold", 123456);
            Host.Player.Boot();
            // The hub's AxeHit entry destroys the hub's ADManager before it loads the menu, which brings its own.
            OpenMenu();
            Assert.Equal("Game/AxeHit/Scenes/MainMenu", SceneManager.GetActiveScene().path);
            Assert.Single(Object.FindObjectsOfType<ADManager>());
            Assert.Equal("关卡3", Text("Canvas/Stage"));
            Assert.Equal("40", Text("Canvas/Best"));
            Assert.Equal("123456", Text("Canvas/Coin"));
            // The 123456 gold is also shown as a cash estimate of 1.23.
            Assert.Equal("约1.23元", Text("Canvas/Cash"));
            Assert.False(Active("Crack"));
            // The Crack object appears only after a second of menu time.
            Engine.Seconds(1f);
            Assert.True(Active("Crack"));

            Click("Canvas/Mute");
            Engine.Frame();
            // Mute is saved under AXE_HIT_Mute, silences the AudioListener and swaps the button
            // sprite. The second click brings back volume 1 and the unmute sprite.
            Assert.Equal(1, PlayerPrefs.GetInt("AXE_HIT_Mute"));
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("mute", Get<Image>("Canvas/Mute").sprite.name);
            Click("Canvas/Mute");
            Engine.Frame();
            Assert.Equal(1f, AudioListener.volume);
            Assert.Equal("unmute", Get<Image>("Canvas/Mute").sprite.name);

            // Home returns to the hub scene, and the game's BGMusic does not follow it there.
            Click("Canvas/Home");
            Engine.Frames(2);
            Assert.Equal("AllGaneMainScene", SceneName);
            Assert.Null(Object.FindObjectOfType<AxeHit.BGMusic>());

            // Reopening the menu from the hub still plays the saved stage: scene 3 with the label
            // showing 3.
            OpenMenu();
            Click("Canvas/Play");
            Engine.Frames(2);
            Assert.Equal("3", SceneName);
            Assert.Equal("关卡 3", Text("Canvas/Level"));
        });

        // With the stage red packets on (the channel's lottery switch, "0" off the device), a stage from the
        // start, the SDK's readiness of the red packet's video if given, and the throw at which one floats out.
        static HongBaoFloat ThrowForRedPacket(bool videoReady)
        {
            RedpacketMain.isLottery = true;
            Stage();
            if (videoReady) Host.Commands.Sdk("level_continue_ready_success");
            // A fixed seed makes the packet's appearance and path repeat on each run.
            Random.InitState(1);
            // The throw at x 2.5, y -1.5 is the one after which a packet floats out. It spends an
            // axe like any other throw.
            Throw(2.5f, -1.5f);
            // Null when no packet floats out. The red-packet test checks this for the cases that
            // must not give one.
            return Object.FindObjectOfType<HongBaoFloat>();
        }

        [Fact]
        public void Stage_axe_sticks_in_wood_drops_off_the_wall_shatters_the_target_and_the_cleared_stage_is_won() => Sandbox.Run(() =>
        {
            Stage();
            // A tap at world y 4 spends no axe: the count still reads x5, while five throws at
            // Wood in another test bring it to x0.
            Throw(0f, 4f);
            Assert.Equal("x5", Text("Canvas/AxeNum"));
            Throw(0f, Wood);
            Engine.Seconds(1.2f);
            var stuck = Object.FindObjectOfType<AxeController>();
            // A stuck axe turns kinematic and becomes a grandchild of the log. It sits at z -5,
            // one unit deeper than the boards at z -4.
            Assert.True(stuck.hit);
            Assert.True(stuck.rb.isKinematic);
            Assert.Equal("Log", stuck.transform.parent.parent.name);
            Assert.Equal(-5f, stuck.transform.position.z, 3);

            // An axe hitting the wall falls under gravity and is destroyed within three seconds.
            // It still costs an axe, leaving three.
            Throw(0f, Wall);
            Engine.Seconds(1.2f);
            var dropped = Object.FindObjectsOfType<AxeController>()[1];
            Assert.True(dropped.rb.useGravity);
            Engine.Seconds(3f);
            Assert.False(dropped);
            Assert.Equal("x3", Text("Canvas/AxeNum"));
            // Nothing is saved as passed yet, because the pass is written only when the win panel
            // shows.
            Assert.Equal(0, PlayerPrefs.GetInt("AXE_HIT_Passed"));

            // The target hit scores 10 and breaks the board. Its Left piece loses its tag and
            // falls, no TargetParent remains, and the target's tween is removed while the log's
            // keeps running.
            Throw(0f, Target);
            Engine.Seconds(1.2f);
            Assert.Equal(10, PlayerPrefs.GetInt("AXE_HIT_Score"));
            Assert.Equal("分数: 10", Text("Canvas/Score"));
            var left = GameObject.Find("Target/Board/Left");
            Assert.Equal("Untagged", left.tag);
            Assert.True(left.GetComponent<Rigidbody>().useGravity);
            Assert.Empty(GameObject.FindGameObjectsWithTag("TargetParent"));
            Assert.Null(GameObject.Find("Target").GetComponent<iTween>());
            Assert.NotNull(GameObject.Find("Log").GetComponent<iTween>());
            // The win is flagged at once, but the panel waits two seconds; only then are the pass
            // and best score saved.
            Assert.True(Bc.win);
            Assert.False(Active("Canvas/WinPanel"));

            Engine.Seconds(2f);
            Assert.True(Active("Canvas/WinPanel"));
            Assert.Equal(1, PlayerPrefs.GetInt("AXE_HIT_Passed"));
            Assert.Equal(10, PlayerPrefs.GetInt("AXE_HIT_BestScore"));
            Assert.Equal("当前分数: 10", Text("Canvas/WinPanel/Score"));
            // Next loads the stage after the one just passed.
            Click("Canvas/WinPanel/Next");
            Engine.Frames(2);
            Assert.Equal("2", SceneName);
            Assert.Equal("关卡 2", Text("Canvas/Level"));
        });

        // The channel's lottery switch (the Android bridge's GetLottery, "0" off the device) turns on the
        // stage red packets.
        [Fact]
        public void Boss_loses_health_per_hit_and_once_beaten_opens_the_boss_stage_red_packet() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("AXE_HIT_Passed", 4);
            RedpacketMain.isLottery = true;
            Stage();
            // An SDK readiness answer fed before the boss fight. The coin packet that follows the
            // win is checked below.
            Host.Commands.Sdk("js_new_ready_success");
            // With four stages passed, stage 5 is a boss stage whose health slider starts at 3.
            // Each throw at the centre takes one off.
            var slider = Get<Slider>("Canvas/BossHealth");
            Assert.Equal(3f, slider.value);
            for (int hit = 1; hit <= 3; hit++)
            {
                Throw(0f, 0f);
                Engine.Seconds(1.2f);
                Assert.Equal(3f - hit, GameObject.Find("Boss").GetComponent<BossScript>().health);
            }
            // At zero health the slider hides, no BossParent or Player tag remains, and the boss's
            // pieces fall.
            Assert.False(slider.gameObject.activeSelf);
            Assert.Empty(GameObject.FindGameObjectsWithTag("BossParent"));
            Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
            Assert.True(GameObject.Find("Boss/Body/Piece").GetComponent<Rigidbody>().useGravity);

            Engine.Seconds(2f);
            // Two seconds on, the win is saved and the coin packet pays 2000 gold into MainGold.
            // The stage's packet is marked as got.
            Assert.Equal(5, PlayerPrefs.GetInt("AXE_HIT_Passed"));
            Assert.True(Active("Canvas/WinPanel"));
            Assert.NotNull(Host.Commands.FindUi("Top/HongbaoCoinUI"));
            Assert.Equal(2000, MainManager.Instance.MainGold);
            Assert.Equal(1, PlayerPrefs.GetInt("AXE_HIT_BossStageHongbaoGot"));
            // While the packet is open, GameController.uiDisabled is set; closing the packet
            // clears it.
            Assert.True(GameController.uiDisabled);
            Click("Top/HongbaoCoinUI/btnClose");
            Assert.False(GameController.uiDisabled);
        });

        [Fact]
        public void Floating_red_packet_gives_an_axe_back_opens_the_stage_red_packet_and_holds_the_win_until_dealt_with() => Sandbox.Run(() =>
        {
            var hb = ThrowForRedPacket(true);
            Assert.NotNull(hb);
            // The packet carries 0.3 cash. At this point two of the five axes are spent: the
            // packet throw and, next, the target throw.
            Assert.Equal(0.3f, hb.cash);
            Throw(0f, Target);
            Engine.Seconds(3f);
            // The target is down and the stage is won, but it does not finish while the packet is
            // still out.
            Assert.True(Bc.win);
            Assert.False(Bc.finished);

            // Hitting the packet hands an axe back, so the count stays at x3 after this third
            // throw. The packet stops flying and opens the cash packet.
            ThrowAt(hb.transform);
            Engine.Seconds(1.2f);
            Assert.Equal("x3", Text("Canvas/AxeNum"));
            Assert.False(hb.isFlying);
            Assert.NotNull(Host.Commands.FindUi("Top/HongbaoCashUI"));
            // The video's success answer pays the 0.3 into MainCash, and closing the packet marks
            // the stage's packet as got.
            Host.Commands.Sdk("level_continue_video_success");
            Assert.Equal(0.3f, MainManager.Instance.MainCash);
            Click("Top/HongbaoCashUI/btnClose");
            Assert.Equal(1, PlayerPrefs.GetInt("AXE_HIT_StageHongbaoGot"));
            // The held win resumes only now: 2.5 s later the packet object is gone and the pass is
            // saved.
            Assert.Equal(0, PlayerPrefs.GetInt("AXE_HIT_Passed"));
            Engine.Seconds(2.5f);
            Assert.False(hb);
            Assert.Equal(1, PlayerPrefs.GetInt("AXE_HIT_Passed"));

            // The closed packet no longer answers the exit dialog.
            int errors = 0;
            Engine.OnException += _ => errors++;
            new Host.Commands(System.IO.TextWriter.Null).Run("key Escape");
            Assert.NotNull(Host.Commands.FindUi("ExitUI2"));
            Assert.Equal(0, errors);
        });

        [Fact]
        public void Danger_hit_loses_and_the_revive_panel_counts_down_from_10_and_its_video_gives_the_axes_back() => Sandbox.Run(() =>
        {
            Stage();
            // A danger hit loses the stage and untags the danger. After the loss, a throw spends
            // no axe, so the count stays at x4.
            Throw(0f, Danger);
            Engine.Seconds(1.2f);
            Assert.True(Bc.lose);
            Assert.Equal("Untagged", GameObject.Find("Danger").tag);
            Throw(0f, Target);
            Assert.Equal("x4", Text("Canvas/AxeNum"));

            // The revive panel opens only on the SDK's answer that the fail video is ready. It
            // counts down from 10, one a second, so 3.1 s later it reads 7.
            Host.Commands.Sdk("level_fail_mfzs_ready_success");
            Assert.True(Active("Canvas/RevivePanel"));
            Assert.Equal("10", Text("Canvas/RevivePanel/Timer"));
            Engine.Seconds(3.1f);
            Assert.Equal("7", Text("Canvas/RevivePanel/Timer"));
            // Starting the video freezes the countdown. The video's success answer closes the
            // panel, clears the loss and refills the axes to 5.
            Click("Canvas/RevivePanel/Video");
            Engine.Seconds(3f);
            Assert.Equal("7", Text("Canvas/RevivePanel/Timer"));
            Host.Commands.Sdk("level_fail_mfzs_video_success");
            Assert.False(Active("Canvas/RevivePanel"));
            Assert.False(Bc.lose);
            Assert.Equal("x5", Text("Canvas/AxeNum"));

            // After the revive, the stage can still be won.
            Throw(0f, Target);
            Engine.Seconds(3.5f);
            Assert.Equal(1, PlayerPrefs.GetInt("AXE_HIT_Passed"));
        });

        [Fact]
        public void Out_of_axes_loses_after_two_seconds_and_pass_or_the_countdown_end_shows_the_fail_panel_whose_replay_resets_the_score() => Sandbox.Run(() =>
        {
            // A stored score of 30 above a best of 20; the fail panel and Replay both depend on
            // these values.
            PlayerPrefs.SetInt("AXE_HIT_Score", 30);
            PlayerPrefs.SetInt("AXE_HIT_BestScore", 20);
            Stage();
            // Five wood throws spend every axe without clearing the stage. axeOver is set at once,
            // but the loss comes two seconds later, between 1.9 s and 2.1 s.
            for (int i = 0; i < 5; i++) Throw(0f, Wood);
            Assert.Equal("x0", Text("Canvas/AxeNum"));
            Assert.True(Bc.axeOver);
            Engine.Seconds(1.9f);
            Assert.False(Bc.lose);
            Engine.Seconds(0.2f);
            Assert.True(Bc.lose);
            Throw(0f, Target);
            Host.Commands.Sdk("level_fail_mfzs_ready_success");
            // With the revive panel up, 10.5 s runs its timer to 0. A second later the fail panel
            // replaces it, showing the current score.
            Engine.Seconds(10.5f);
            Assert.Equal("0", Text("Canvas/RevivePanel/Timer"));
            Engine.Seconds(1f);
            Assert.False(Active("Canvas/RevivePanel"));
            Assert.True(Active("Canvas/FailPanel"));
            Assert.Equal("当前分数: 30", Text("Canvas/FailPanel/Score"));

            // Replay zeroes the score and reloads stage 1 with five axes. The best score now holds
            // the 30.
            Click("Canvas/FailPanel/Replay");
            Engine.Frames(2);
            Assert.Equal(0, PlayerPrefs.GetInt("AXE_HIT_Score"));
            Assert.Equal(30, PlayerPrefs.GetInt("AXE_HIT_BestScore"));
            Assert.Equal("1", SceneName);
            Assert.Equal("x5", Text("Canvas/AxeNum"));

            // Losing again and choosing Pass opens the fail panel directly. Its Home goes back to
            // the AxeHit menu, not the hub.
            Throw(0f, Danger);
            Engine.Seconds(1.2f);
            Host.Commands.Sdk("level_fail_mfzs_ready_success");
            Engine.Frame();
            Click("Canvas/RevivePanel/Pass");
            Assert.True(Active("Canvas/FailPanel"));
            Click("Canvas/FailPanel/Home");
            Engine.Frames(2);
            Assert.Equal("Game/AxeHit/Scenes/MainMenu", SceneManager.GetActiveScene().path);
        });

        [Fact]
        public void Level_select_unlocks_buttons_from_the_saved_keys_and_a_level_button_loads_its_stage_with_the_score_reset() => Sandbox.Run(() =>
        {
            // Level i unlocks from the key AXE_HIT_{i-1}. AXE_HIT_2 opens Level3, and Level1 opens
            // without any key set here. Level2 stays locked because AXE_HIT_1 is unset.
            PlayerPrefs.SetInt("AXE_HIT_Score", 30);
            PlayerPrefs.SetInt("AXE_HIT_2", 1);
            Host.Player.Boot();
            OpenMenu();
            Click("Canvas/Levels");
            Engine.Frames(2);
            foreach (int i in new[] { 1, 3 })
            {
                Assert.True(Get<Button>("LevelSelect/Level" + i).interactable);
                Assert.Equal("unlocked", Get<Image>("LevelSelect/Level" + i).sprite.name);
                Assert.Equal("" + i, Text("LevelSelect/Level" + i + "/Text"));
            }
            Assert.False(Get<Button>("LevelSelect/Level2").interactable);
            Assert.Equal("locked", Get<Image>("LevelSelect/Level2").sprite.name);
            // A locked button shows the locked sprite and hides its number.
            Assert.False(Get<UnityEngine.UI.Text>("LevelSelect/Level2/Text").enabled);
            // The host refuses the tap with the Selectable's reason, and no scene loads.
            var refused = Assert.Throws<System.InvalidOperationException>(() => Click("LevelSelect/Level2"));
            Assert.Equal("LevelSelect/Level2 is not interactable", refused.Message);
            Engine.Frames(2);
            Assert.Equal("MainMenu", SceneName);

            // A level button loads its stage and zeroes the stored score.
            Click("LevelSelect/Level3");
            Engine.Frames(2);
            Assert.Equal("3", SceneName);
            Assert.Equal(0, PlayerPrefs.GetInt("AXE_HIT_Score"));
        });

        [Fact]
        public void Level_select_D_wipes_the_saves_unlock_all_opens_every_level_and_back_reloads_the_menu() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            OpenMenu();
            Click("Canvas/Levels");
            // Key D on the level select deletes the saved keys. Even Level1 locks once its
            // AXE_HIT_0 is gone.
            new Host.Commands(System.IO.TextWriter.Null).Run("key D");
            Assert.False(PlayerPrefs.All().ContainsKey("AXE_HIT_0"));
            Assert.False(Get<Button>("LevelSelect/Level1").interactable);
            // UnlockAll opens all five buttons but writes no AXE_HIT_5.
            Click("LevelSelect/UnlockAll");
            Engine.Frame();
            for (int i = 1; i <= 5; i++) Assert.True(Get<Button>("LevelSelect/Level" + i).interactable);
            Assert.False(PlayerPrefs.All().ContainsKey("AXE_HIT_5"));

            // Back reloads the menu scene, and LevelSelect does not survive the reload.
            Click("LevelSelect/Back");
            Engine.Frames(2);
            Assert.Equal("Game/AxeHit/Scenes/MainMenu", SceneManager.GetActiveScene().path);
            Assert.False(Active("LevelSelect"));
        });

        [Fact]
        public void Past_the_last_stage_play_picks_a_stage_of_the_same_kind_boss_on_every_fifth()
        {
            Sandbox.Run(() =>
            {
                // With nine stages passed, stage 10 lies past the last scene. As a multiple of
                // five it gets the boss scene 5, while the label keeps the real number.
                PlayerPrefs.SetInt("AXE_HIT_Passed", 9);
                Stage();
                Assert.Equal("5", SceneName);
                Assert.Equal("关卡 10", Text("Canvas/Level"));
            });
            Sandbox.Run(() =>
            {
                // Stage 6 is not a multiple of five, so any of the four ordinary scenes may come
                // up.
                PlayerPrefs.SetInt("AXE_HIT_Passed", 5);
                Stage();
                Assert.Contains(SceneName, new[] { "1", "2", "3", "4" });
            });
        }

        [Fact]
        public void Stage_red_packet_needs_its_video_ready_and_a_table_entry_and_counts_only_when_opened()
        {
            // Without the video's readiness answer, no packet floats out.
            Sandbox.Run(() => Assert.Null(ThrowForRedPacket(false)));
            Sandbox.Run(() =>
            {
                // A stage packet already marked as got also stops a new one.
                PlayerPrefs.SetInt("AXE_HIT_StageHongbaoGot", 1);
                Assert.Null(ThrowForRedPacket(true));
            });
            Sandbox.Run(() =>
            {
                var hb = ThrowForRedPacket(true);
                ThrowAt(hb.transform);
                Engine.Seconds(1.2f);
                // Closing the packet without its video removes the packet but marks nothing as got
                // and pays no cash.
                Click("Top/HongbaoCashUI/btnClose");
                Engine.Frame();
                Assert.False(hb);
                Assert.Equal(0, PlayerPrefs.GetInt("AXE_HIT_StageHongbaoGot"));
                Assert.Equal(0f, MainManager.Instance.MainCash);
            });
        }
    }
}
