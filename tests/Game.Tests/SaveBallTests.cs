/*
 * Plays SaveBall through the host. Enter boots, asks the hub for game 1 and waits 25 frames for
 * the level scene and its menu. Each test seeds PlayerPrefs first, then drags on the road to start
 * a run or to crash, and answers the SDK's prompts with Host.Commands.Sdk. Because every test runs
 * in Sandbox.Run, prefs and statics start empty unless the test sets them. Start and Crash both
 * need the menu showing with no other screen over the road, and Crash relies on 250 frames being
 * enough to reach the wall.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // SaveBall, entered through the hub's own entry (the host's "game 1"). A finger on the road starts the run; the wall stands to the right at z 12, the finish
    // at z 20, three diamonds on the middle line.
    public class SaveBallTests
    {
        static void Enter()
        {
            // No exception hook is added here, so a script error fails a test only through the
            // assertions that follow it.
            Host.Player.Boot();
            Host.Commands.Game("1");
            Engine.Frames(25);
        }

        /// <summary>
        /// Output goes to TextWriter.Null, so whatever a command writes is discarded and cannot
        /// fail the test.
        /// </summary>
        static void Do(string command) => new Host.Commands(System.IO.TextWriter.Null).Run(command);
        static GObject Ui(string path) => Host.Commands.FindUi(path);
        static void Click(string path) => Host.Commands.Click(path);
        /// <summary>
        /// The ball is found by name under CRA on each read, so it follows a reloaded level.
        /// </summary>
        static Transform Ball => GameObject.Find("CRA").transform.Find("Sphere");

        // Straight up the middle: the run starts and rolls to the finish.
        static void Start() => Do("drag 320 300 320 330");
        // Into the wall on the right.
        static void Crash() { Do("drag 320 300 560 310"); Engine.Frames(250); }

        [Fact]
        public void Menu_shows_level_and_diamonds_and_opens_the_skin_screen() => Sandbox.Run(() =>
        {
            // The stored level picks the scene, so 3 loads Level3 and shows 3 on the level label.
            PlayerPrefs.SetInt("Level", 3);
            PlayerPrefs.SetInt("SaveDiamondNum", 42);
            Enter();
            Assert.Equal("Level3", SceneManager.GetActiveScene().name);
            Assert.True(Ui("Sprite/MainUI").visible);
            Assert.Equal("关卡3", GameObject.Find("LevelNo").GetComponent<TextMesh>().text);
            Assert.Equal("42", Ui("Top/Diamond/n5").text);

            // n22 opens the skin screen, and n92 later closes it.
            Click("Sprite/MainUI/n22");
            Assert.NotNull(Ui("Sprite/SaveSkin"));
            // The skin screen is open: a drag does not start the run.
            Start();
            // Thirty frames after the drag FightUI is still absent, which shows that the run never
            // began.
            Engine.Frames(30);
            Assert.Null(Ui("Sprite/FightUI"));
            Click("Sprite/SaveSkin/n92");
            Assert.Null(Ui("Sprite/SaveSkin"));
        });

        [Fact]
        public void Dragging_rolls_and_steers_the_ball_and_the_bar_shows_progress_best_and_diamonds() => Sandbox.Run(() =>
        {
            // A stored best of 90 shows on the bar's best marker, separate from the live progress.
            PlayerPrefs.SetInt("Level1Per", 90);
            PlayerPrefs.SetInt("SaveDiamondNum", 5);
            Enter();
            Start();
            Engine.Frames(120);
            Assert.Null(Ui("Sprite/MainUI"));
            Assert.Equal("90%", Ui("Sprite/FightUI/bar/maxPer/txt").text);
            float z = Ball.position.z;
            Assert.True(z > 5, "rolled to " + z);
            // Progress is the truncated percentage of z over the finish at 20. For example, z 7.3
            // gives 36%.
            Assert.Equal((int)(z / 20 * 100) + "%", Ui("Sprite/FightUI/bar/nowPer/txt").text);
            // The three diamonds on the middle line add to the stored 5, giving 8 on screen and in
            // prefs.
            Assert.Equal("8", Ui("Top/Diamond/n5").text);
            Assert.Equal(8, PlayerPrefs.GetInt("SaveDiamondNum"));

            // A 100 px drag to the right in 10 steps moves the ball past x 1.
            Do("drag 320 300 420 300 10");
            Assert.True(Ball.position.x > 1, "steered to " + Ball.position.x);
        });

        [Fact]
        public void Back_in_the_hub_and_in_again_the_picked_diamonds_still_count_and_are_saved() => Sandbox.Run(() =>
        {
            Enter();
            // The back button leaves for the hub. Half a second later the hub is asked for game 1
            // again.
            Click("Sprite/MainUI/backBtn");
            Engine.Seconds(0.5f);
            Host.Commands.Game("1");
            Engine.Frames(25);
            Start();
            Engine.Frames(120);
            // Starting from no stored diamonds, the three pickups are counted and saved in the
            // second visit.
            Assert.Equal("3", Ui("Top/Diamond/n5").text);
            Assert.Equal(3, PlayerPrefs.GetInt("SaveDiamondNum"));
        });

        [Fact]
        public void Magnet_and_sprint_run_their_timers_and_a_charge_is_spent_each_run() => Sandbox.Run(() =>
        {
            // Charges are kept as strings: one magnet and two sprints.
            PlayerPrefs.SetString("Diamond", "1");
            PlayerPrefs.SetString("Sprint", "2");
            Enter();
            Assert.Equal("1", Ui("Top/Diamond/n1/n19").text);
            Assert.Equal("2", Ui("Top/Diamond/n2/n23").text);
            Start();
            Engine.Frames(20);
            // Magnet: the pickup collider widens for 20 s; sprint: 6 s at a faster roll.
            var box = GameObject.Find("CRA").transform.Find("box");
            // While the magnet is on, the pickup capsule has radius 3.24 and its xifu child is
            // active.
            Assert.Equal(3.24f, box.GetComponent<CapsuleCollider>().radius);
            Assert.True(box.Find("xifu").gameObject.activeSelf);
            Engine.Seconds(1);
            // Both bars show about 2 s spent: 18 s of the magnet's 20 remain, and 4 s of the
            // sprint's 6.
            Assert.Equal(18f / 20, Ui("Top/Diamond/n1/n10").asImage.fillAmount, 3);
            Assert.Equal(4f / 6, Ui("Top/Diamond/n2/n19").asImage.fillAmount, 3);
            Assert.True(Ball.position.z > 15, "sprinted to " + Ball.position.z);

            // By the finish one charge of each has been spent: magnet 1 to 0, which hides its
            // icon, and sprint 2 to 1.
            Engine.Seconds(6);
            Assert.NotNull(Ui("Sprite/SuccessUI"));
            Assert.Equal("0", PlayerPrefs.GetString("Diamond"));
            Assert.Equal("1", PlayerPrefs.GetString("Sprint"));
            Assert.False(Ui("Top/Diamond/n1").visible);
            Assert.True(Ui("Top/Diamond/n2").visible);
        });

        [Fact]
        public void The_finish_opens_the_success_screen_saves_the_next_level_and_next_plays_it() => Sandbox.Run(() =>
        {
            Enter();
            Start();
            // Eight seconds are enough to roll the 20 units to the finish.
            Engine.Seconds(8);
            Assert.NotNull(Ui("Sprite/SuccessUI"));
            // The next level, 2, is stored, and this level's best becomes 100.
            Assert.Equal(2, PlayerPrefs.GetInt("Level"));
            Assert.Equal(100, PlayerPrefs.GetInt("Level1Per"));

            Click("Sprite/SuccessUI/nextBtn");
            Engine.Frames(60);
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
            Assert.Equal("2", Ui("Sprite/FightUI/bar/nowTxt").text);
            // The next level rolls without a new drag.
            Assert.True(Ball.position.z > 3, "the next level rolls at once: " + Ball.position.z);
        });

        [Fact]
        public void Crashing_with_a_revive_video_ready_offers_revive_and_the_video_puts_the_ball_back() => Sandbox.Run(() =>
        {
            Enter();
            // The ready answer has to come before the crash for the revive screen to be offered.
            Host.Commands.Sdk("level_fail_mfzs_ready_success");
            Crash();
            Assert.NotNull(Ui("Sprite/ReliveUI"));
            int per = PlayerPrefs.GetInt("Level1Per");
            // The crash leaves a stored percentage between 50 and 99, and the same number shows on
            // ReliveUI.
            Assert.InRange(per, 50, 99);
            Assert.Equal("已完成" + per + "%", Ui("Sprite/ReliveUI/perTxt").text);

            Click("Sprite/ReliveUI/reliveBtn");
            // The video's success brings FightUI back and puts the ball between z -5 and 0, from
            // where it keeps rolling.
            Host.Commands.Sdk("level_fail_mfzs_video_success");
            Assert.NotNull(Ui("Sprite/FightUI"));
            float z = Ball.position.z;
            Assert.InRange(z, -5f, 0f);
            Engine.Frames(60);
            Assert.True(Ball.position.z > z + 3, "rolls on from " + z);
        });

        [Fact]
        public void Crashing_without_a_revive_video_fails_then_replay_or_home() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("Level1Per", 90);
            Enter();
            Crash();
            Assert.NotNull(Ui("Sprite/FailUI"));
            // A worse run keeps the best percentage.
            Assert.Equal(90, PlayerPrefs.GetInt("Level1Per"));

            // Replay starts rolling at once without a drag, and a second crash lands on FailUI
            // again.
            Click("Sprite/FailUI/replayBtn");
            Engine.Frames(60);
            Assert.NotNull(Ui("Sprite/FightUI"));
            Assert.True(Ball.position.z > 3, "replay rolls at once: " + Ball.position.z);
            Crash();
            // backHome brings back the visible menu, with the ball reset to z 0.
            Click("Sprite/FailUI/backHome");
            Engine.Frames(30);
            Assert.True(Ui("Sprite/MainUI").visible);
            Assert.Equal(0f, Ball.position.z);
        });

        [Fact]
        public void Skins_turn_on_the_carousel_are_bought_with_diamonds_used_and_tried_by_video() => Sandbox.Run(() =>
        {
            // 1000 diamonds cover the 700 skin and leave 300.
            PlayerPrefs.SetInt("SaveDiamondNum", 1000);
            Enter();
            Host.Commands.Sdk("skin_ready_success");
            Click("Sprite/MainUI/n22");
            // The skin in use starts at controller index 2, with no unlock button shown for it.
            Assert.Equal(2, Ui("Sprite/SaveSkin").asCom.GetController("SaveSkinCo").selectedIndex);
            Assert.False(Ui("Sprite/SaveSkin/n110").visible); // no unlock for the skin in use
            Do("drag 400 600 180 600"); // a swipe to the left turns the carousel to the next skin
            Assert.Equal("600", Ui("Sprite/SaveSkin/n98").text);
            Assert.True(Ui("Sprite/SaveSkin/n110").visible);
            // Tapping carousel item #2 jumps to that skin, which costs 700 and is not owned (index
            // 0).
            Click("Sprite/SaveSkin/n95/#2");
            Assert.Equal("700", Ui("Sprite/SaveSkin/n98").text);
            Assert.Equal(0, Ui("Sprite/SaveSkin").asCom.GetController("SaveSkinCo").selectedIndex);
            // A skin not bought has no use buttons.
            Assert.Contains("hidden", Assert.Throws<System.InvalidOperationException>(() => Click("Sprite/SaveSkin/n111")).Message);
            Assert.False(Ui("Sprite/SaveSkin/n119").visible);

            // n110/#0 buys with diamonds: 1000 - 700 = 300, and that skin's entry in SaveSkinData
            // becomes 1.
            Click("Sprite/SaveSkin/n110/#0");
            Assert.Equal("0&0&1&0&0&2&0", PlayerPrefs.GetString("SaveSkinData"));
            Assert.False(Ui("Sprite/SaveSkin/n110").visible);
            Assert.True(Ui("Sprite/SaveSkin/n111").visible);
            Assert.Equal(300, PlayerPrefs.GetInt("SaveDiamondNum"));
            Assert.Equal("300", Ui("Top/Diamond/n5").text);
            // Use turns the bought skin's entry to 2, drops the previous 2 to 1, closes the screen
            // and shows pifu child 3.
            Click("Sprite/SaveSkin/n111");
            Assert.Null(Ui("Sprite/SaveSkin"));
            Assert.Equal("0&0&2&0&0&1&0", PlayerPrefs.GetString("SaveSkinData"));
            var skins = GameObject.Find("CRA").transform.Find("Sphere/pifu");
            Assert.True(skins.GetChild(3).gameObject.activeSelf);

            Click("Sprite/MainUI/n22");
            Click("Sprite/SaveSkin/n95/#4");
            // n110/#1 tries a skin by video. On success its entry becomes 4, SkinNumber gives it 6
            // runs, and pifu child 5 shows instead of 3.
            Click("Sprite/SaveSkin/n110/#1");
            Host.Commands.Sdk("skin_video_success");
            Assert.Null(Ui("Sprite/SaveSkin"));
            Assert.Equal("0&0&1&0&4&1&0", PlayerPrefs.GetString("SaveSkinData"));
            Assert.Equal("0&0&0&0&6&0&0", PlayerPrefs.GetString("SkinNumber"));
            Assert.True(skins.GetChild(5).gameObject.activeSelf);
            Assert.False(skins.GetChild(3).gameObject.activeSelf);
        });

        // With a prop video ready, a crash and back to the menu, whose power-up offer this seed draws.
        static void OfferProp()
        {
            Enter();
            Host.Commands.Sdk("dj_mfzs_ready_success");
            Crash();
            // The seed is set after the crash and just before backHome, so the power-up offer
            // drawn on the way back to the menu is the same every time.
            UnityEngine.Random.InitState(2);
            Click("Sprite/FailUI/backHome");
            Engine.Frames(3);
        }

        [Fact]
        public void A_prop_offered_on_the_menu_is_unlocked_by_video() => Sandbox.Run(() =>
        {
            OfferProp();
            // The offer pauses the game with a time scale of 0 until it is answered.
            Assert.Equal(1, Ui("Top/Prop").asCom.GetController("DaoJu").selectedIndex);
            Assert.Equal(0f, Time.timeScale);

            Click("Top/Prop/n48");
            // The video's success closes the offer, resumes time and stores 3 magnet charges.
            Host.Commands.Sdk("dj_mfzs_video_success");
            Assert.Null(Ui("Top/Prop"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("3", PlayerPrefs.GetString("Diamond"));
            Assert.True(Ui("Top/Diamond/n1").visible);
        });

        [Fact]
        public void A_revive_after_a_failed_revive_video_revives_once() => Sandbox.Run(() =>
        {
            Enter();
            Host.Commands.Sdk("level_fail_mfzs_ready_success");
            Crash();
            Click("Sprite/ReliveUI/reliveBtn");
            // A failed revive video falls through to FailUI. The replay and second crash then
            // offer the revive again.
            Host.Commands.Sdk("level_fail_mfzs_video_fail");
            Click("Sprite/FailUI/replayBtn");
            Engine.Frames(2);
            Crash();
            int revives = 0;
            // The listener is added only after the failed attempt, so it counts what the second,
            // successful video fires.
            EventManager.GetInstance.AddEventListener("onReLive", _ => revives++);
            Click("Sprite/ReliveUI/reliveBtn");
            Host.Commands.Sdk("level_fail_mfzs_video_success");
            Assert.Equal(1, revives);
            Assert.Null(Ui("Sprite/FailUI"));
        });

        [Fact]
        public void A_failed_prop_video_reports_the_prop_pressed() => Sandbox.Run(() =>
        {
            OfferProp();
            string failed = null;
            // Each listener records which prop's failure event arrives.
            EventManager.GetInstance.AddEventListener("SaveAssimilate_fail", _ => failed = "magnet");
            EventManager.GetInstance.AddEventListener("SaveSprint_fail", _ => failed = "sprint");
            // n49 is the sprint button of the offer. A failed video reports sprint, closes the
            // offer and leaves no sprint charge.
            Click("Top/Prop/n49");
            Host.Commands.Sdk("dj_mfzs_video_fail");
            Assert.Equal("sprint", failed);
            Assert.Null(Ui("Top/Prop"));
            Assert.Equal("0", PlayerPrefs.GetString("Sprint", "0"));
        });

        [Fact]
        public void After_the_last_level_the_next_is_drawn_from_10_to_90() => Sandbox.Run(() =>
        {
            // Starting at the last level, the bar's controller switches to 1 during the run.
            PlayerPrefs.SetInt("Level", FightUI.maxLevel);
            Enter();
            Start();
            Engine.Frames(30);
            Assert.Equal(1, Ui("Sprite/FightUI/bar").asCom.GetController("c1").selectedIndex);
            Engine.Seconds(8);
            Assert.NotNull(Ui("Sprite/SuccessUI"));
            // Finishing the last level stores a level drawn between 10 and 90.
            Assert.InRange(PlayerPrefs.GetInt("Level"), 10, 90);
        });

        [Fact]
        public void A_skin_costs_more_than_its_price_in_diamonds() => Sandbox.Run(() =>
        {
            // 700 diamonds equal the 700 the carousel shows for item #2, yet the purchase is
            // refused.
            PlayerPrefs.SetInt("SaveDiamondNum", 700);
            Enter();
            Click("Sprite/MainUI/n22");
            Click("Sprite/SaveSkin/n95/#2");
            Click("Sprite/SaveSkin/n110/#0");
            // The refusal shows n124, leaves the diamonds and SaveSkinData untouched, and hides
            // n124 again within 1.1 s.
            Assert.True(Ui("Sprite/SaveSkin/n124").visible);
            Assert.Equal("700", Ui("Top/Diamond/n5").text);
            Assert.Equal("", PlayerPrefs.GetString("SaveSkinData"));
            Engine.Seconds(1.1f);
            Assert.False(Ui("Sprite/SaveSkin/n124").visible);
        });

        [Fact]
        public void A_skin_tried_by_video_lasts_six_runs_then_the_plain_ball_returns() => Sandbox.Run(() =>
        {
            Enter();
            Host.Commands.Sdk("skin_ready_success");
            Click("Sprite/MainUI/n22");
            Click("Sprite/SaveSkin/n95/#4");
            Click("Sprite/SaveSkin/n110/#1");
            // The tried skin gets 6 runs, the count SkinNumber tracks.
            Host.Commands.Sdk("skin_video_success");
            // No more skin videos: no skin offer pauses the replays.
            Host.Commands.Sdk("skin_ready_fail");
            // Each crash spends one run of the tried skin. After the sixth, its entry drops to 0
            // and entry 5 is back in use at 2.
            for (int run = 1; run <= 6; run++)
            {
                Crash();
                Assert.Equal(run < 6 ? "0&0&0&0&4&1&0" : "0&0&0&0&0&2&0", PlayerPrefs.GetString("SaveSkinData"));
                Assert.Equal("0&0&0&0&" + (6 - run) + "&0&0", PlayerPrefs.GetString("SkinNumber"));
                Click("Sprite/FailUI/replayBtn");
                Engine.Frames(2);
            }
            // Once the trial is over, pifu child 5 is no longer shown on the ball.
            Assert.False(GameObject.Find("CRA").transform.Find("Sphere/pifu").GetChild(5).gameObject.activeSelf);
        });
    }
}
