/*
 * Plays RunBall end to end through the host player, with each test inside Sandbox.Run so that it
 * starts from an empty PlayerPrefs folder and fresh statics. A test seeds prefs, boots, and then
 * drives the game only through frames, touches, clicks and SDK answers sent with Commands.Sdk. The
 * SDK answers decide which screen follows a crash. Enter has to come first in most tests, because
 * the start menu exists only once the hub has loaded scene 6. Crash and FailAgain assume a run
 * already started by clicking the LoginUI background. Ui, Ball and Score read the live scene on
 * every call, so they change as screens and objects come and go.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using FairyGUI;
using Game.RunBall.Scripts;
using Game.RunBall.Scripts.UI;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // RunBall (game 6): the hub opens it by itself when the stored game list is "6".
    public class RunBallTests
    {
        // Starts the program; from here a script error fails the test.
        static void Boot()
        {
            // The handler is attached before Player.Boot so that errors thrown while booting also
            // rethrow with their original stack and fail the test.
            Engine.OnException += ex => ExceptionDispatchInfo.Throw(ex);
            Host.Player.Boot();
        }

        // Boots with the stored config "6", as a device told to show only this game, and runs frames until the
        // hub has opened RunBall and its InitGame has started.
        static void Enter()
        {
            // This is written before Boot so that the hub finds it when it starts.
            PlayerPrefs.SetString("config", "6");
            Boot();
            // At most 60 frames are spent waiting for build index 6. If the scene never becomes
            // active, the loop still ends and the assertions after it fail instead of the test
            // hanging.
            for (int i = 0; i < 60 && SceneManager.GetActiveScene().buildIndex != 6; i++) Engine.Frame();
            Engine.Frame();
        }

        static GObject Ui(string path) => Commands.FindUi(path);
        /// <summary>
        /// Each call builds a new Commands on its own writer. Any text the command writes fails the
        /// assertion, so a line that reports something instead of acting stops the test at once.
        /// </summary>
        static void Do(string line)
        {
            var output = new StringWriter();
            new Commands(output).Run(line);
            Assert.Equal("", output.ToString());
        }
        /// <summary>
        /// This is looked up anew on each read, so it turns null as soon as no My object is left;
        /// Crash waits on that.
        /// </summary>
        static My Ball => Object.FindObjectOfType<My>();
        /// <summary>
        /// Parses the FightUI distance label, so it works only while FightUI is on screen.
        /// </summary>
        static float Score => float.Parse(Ui("Sprite/FightUI/pointTxt").text);

        // Steers into the right-hand boxes, runs until the ball is gone and then InitGame's one-second delay.
        static void Crash()
        {
            // Drags from x 300 to x 560 in five steps, which holds the ball on the right.
            Do("drag 300 500 560 500 5");
            // Up to 900 frames are allowed for the ball to be destroyed, and the assertion after
            // the loop reports a run that never crashed.
            for (int i = 0; i < 900 && Ball != null; i++) Engine.Frame();
            Assert.Null(Ball);
            // Waiting 1.1 s rather than 1 s makes sure the one-second delay has passed.
            Engine.Seconds(1.1f);
        }

        // From a fail screen: replay, start the run, crash, and the SDK says no revive video is ready.
        static void FailAgain()
        {
            // Goes home and taps the start menu's background to begin a new run. The "ready_fail"
            // answer then leaves the caller to see which offer screen comes up next.
            Commands.Click("Sprite/ReplayUI2/homeBtn");
            Commands.Click("Sprite/LoginUI/bg");
            Crash();
            Commands.Sdk("level_fail_mfzs_ready_fail");
            Engine.Frame();
        }

        [Fact]
        public void Start_menu_from_the_hub_shows_coins_and_best_opens_the_skin_shop_and_starts_the_run() => Sandbox.Run(() =>
        {
            // Both prefs are set before Enter because the start menu shows them as soon as it
            // opens.
            PlayerPrefs.SetInt("run_money", 70);
            PlayerPrefs.SetFloat("run_point", 12.5f);
            Enter();

            Assert.Equal("Game/RunBall/MainScene", SceneManager.GetActiveScene().path);
            Assert.Equal("70", Ui("Sprite/simpleMoney/num").text);
            Assert.Equal("12.5", Ui("Sprite/LoginUI/maxPoint").text);
            Assert.False(Ui("Sprite/LoginUI/backBtn").visible); // the hub opened the game by itself (SceneIndex 1)

            // Taps reach the start menu through the coin view on top of it.
            Do("touch 554 155"); // the skin button
            // The skin list holds 21 items, the same count that UserManager's skin tests use.
            Assert.Equal(21, Ui("Sprite/SkinUI/list").asList.numItems);
            Commands.Click("Sprite/SkinUI/closeBtn");
            Assert.Null(Ui("Sprite/SkinUI"));

            // A tap in the middle of the start menu starts the run. The 60 frames that follow are
            // enough to pass z 50.
            Do("touch 320 600");
            Engine.Frames(60);
            Assert.Null(Ui("Sprite/MainUI")); // the hub's list is gone
            Assert.Null(Ui("Sprite/LoginUI"));
            Assert.True(Ui("Sprite/FightUI/speedBtn").visible); // 70 coins buy the invincibility
            Assert.True(Ball.transform.position.z > 50);
            Assert.True(Score > 0);
        });

        [Fact]
        public void Back_on_the_start_menu_returns_to_the_hub() => Sandbox.Run(() =>
        {
            // Unlike Enter, no config is stored and the game is opened through the hub's own
            // entry, so the back button is there to press.
            Boot();
            Commands.Game("6");
            Engine.Frame();
            Commands.Click("Sprite/LoginUI/backBtn");
            Engine.Frame();
            Assert.Equal(Host.Player.FirstScene, SceneManager.GetActiveScene().path);
            Assert.Null(Ui("Sprite/LoginUI"));
            Assert.Null(Ui("Sprite/simpleMoney"));
        });

        [Fact]
        public void The_run_lays_segments_63_apart_spawns_and_removes_rivals_and_speeds_up_with_distance() => Sandbox.Run(() =>
        {
            // The seed fixes the random layout, so the rival and removal counts repeat from run to
            // run.
            Random.InitState(6);
            Enter();
            int removed = 0;
            // The listener is registered before the run so that it counts every RemoveItem.
            EventManager.GetInstance.AddEventListener("RemoveItem", _ => removed++);
            Commands.Click("Sprite/LoginUI/bg");
            Assert.False(Ui("Sprite/FightUI/speedBtn").visible); // no coins
            int rivals = 0;
            // Runs until a distance of 250 while keeping the largest number of Player objects seen
            // at once.
            while (Score < 250)
            {
                Engine.Frame();
                rivals = Mathf.Max(rivals, Object.FindObjectsOfType<Game.RunBall.Scripts.Player>().Length);
            }

            // Positions of planeParent's children: five segments, each 63 further than the last,
            // with the farthest more than three segment lengths ahead of the ball.
            var z = GameObject.Find("planeParent").transform.Cast<Transform>().Select(t => t.position.z).ToArray();
            Assert.Equal(5, z.Length);
            for (int i = 1; i < z.Length; i++) Assert.Equal(63, z[i] - z[i - 1]);
            Assert.True(z[4] > Ball.transform.position.z + 3 * 63);
            Assert.True(rivals > 0 && removed > 0);
            // Worked example: at a distance of 250, (250 - 100) / 100 = 1.5, which floors to 1, so
            // 1 * 5 + 60 = 65.
            Assert.Equal(65, Ball.speedMaxOri); // floor((distance - 100) / 100) * 5 + 60
            Assert.All(Object.FindObjectsOfType<Game.RunBall.Scripts.Player>(), p => Assert.Equal(55, p.speedMaxOri));
            // Mid-run the best score is still unsaved; the fail screen test shows it written after
            // a crash.
            Assert.Equal(0f, PlayerPrefs.GetFloat("run_point"));
        });

        [Fact]
        public void Dragging_steers_the_ball_and_the_speed_and_jump_pads_act() => Sandbox.Run(() =>
        {
            // Seed 1 gives a layout where a Speed pad and then a Jump pad are reached on the
            // middle line.
            Random.InitState(1);
            Enter();
            Commands.Click("Sprite/LoginUI/bg");
            // A 100 px drag to the right moves the inner object by 100 * 1.2 * 7 / 750 = 1.12,
            // checked to two decimals.
            Do("drag 300 500 400 500 5");
            Assert.Equal(100 * 1.2f * 7 / 750, Ball.transform.Find("GameObject").localPosition.x, 2);
            Do("drag 400 500 300 500 5");

            var fight = (GComponent)Ui("Sprite/FightUI");
            // The loop waits, up to 20000 frames, for the boost display to switch controller c1
            // away from 0.
            for (int i = 0; i < 20000 && fight.GetController("c1").selectedIndex == 0; i++) Engine.Frame();
            var camera = GameObject.Find("Main Camera").GetComponent<Camera>();
            // One second into the boost, top speed and the 70° view are checked. 2.5 s later both
            // have gone back to speedMaxOri and 60°.
            Engine.Seconds(1);
            Assert.Equal(Ball.addSpeedMax, Ball.speedMax); // a Speed pad: top speed raised, the boost shown
            Assert.Equal(70f, camera.fieldOfView, 1);
            Engine.Seconds(2.5f);
            Assert.Equal(0, fight.GetController("c1").selectedIndex);
            Assert.Equal(Ball.speedMaxOri, Ball.speedMax);
            Assert.Equal(60f, camera.fieldOfView, 1);

            var sphere = Ball.transform.Find("GameObject/Sphere");
            float top = 0;
            // Records the sphere's highest local y until it reaches 1.5, with the same 20000-frame
            // bound.
            for (int i = 0; i < 20000 && top < 1.5f; i++) { Engine.Frame(); top = Mathf.Max(top, sphere.localPosition.y); }
            Assert.Equal(1.5f, top, 2); // a Jump pad: up 1.5 and back down in place
            // After 15 frames the sphere is back at the origin of its parent.
            Engine.Frames(15);
            Assert.Equal(Vector3.zero, sphere.localPosition);
        });

        [Fact]
        public void Fifty_coins_buy_ten_seconds_of_invincibility() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("run_money", 70);
            Enter();
            Commands.Click("Sprite/LoginUI/bg");
            Commands.Click("Sprite/FightUI/speedBtn");
            // The purchase costs 50, so 70 coins leave 20, both in prefs and on the coin view.
            Assert.Equal(20, PlayerPrefs.GetInt("run_money"));
            Assert.Equal("20", Ui("Sprite/simpleMoney/num").text);
            Assert.False(Ui("Sprite/FightUI/speedBtn").visible);
            Assert.True(Ball.isWudi);
            Assert.Equal(200, Ball.speedMax);

            // Steers into the boxes on the right on purpose, to show that invincibility ignores
            // them.
            Do("drag 300 500 560 500 5");
            Engine.Seconds(2);
            Assert.NotNull(Ball); // boxes do not stop it
            Engine.Seconds(7.5f);
            Assert.Equal(60, Ball.speedMaxOri);
            // Steering back to the middle and waiting one more second brings the total to about
            // 10.5 s since buying, past the 10 s of invincibility.
            Do("drag 560 500 300 500 5");
            Engine.Seconds(1);
            Assert.False(Ball.isWudi);
        });

        [Fact]
        public void A_crash_with_a_revive_video_ready_offers_a_revive_and_the_video_continues_the_run() => Sandbox.Run(() =>
        {
            Enter();
            Commands.Click("Sprite/LoginUI/bg");
            // 60 frames give a nonzero distance, so the revive screen and the continued run have a
            // score to compare.
            Engine.Frames(60);
            Crash();
            string point = Ui("Sprite/FightUI/pointTxt").text;
            Assert.Null(Ui("Sprite/ReLiveUI")); // waits for the SDK's answer

            // A ready video closes FightUI and opens ReLiveUI with the same score text.
            Commands.Sdk("level_fail_mfzs_ready_success");
            Assert.Null(Ui("Sprite/FightUI"));
            Assert.Equal(point, Ui("Sprite/ReLiveUI/pointTxt").text);
            Commands.Click("Sprite/ReLiveUI/replayBtn");
            // The replay button waits for the video answer. Its success removes ReLiveUI and
            // restarts the ball, invincible.
            Commands.Sdk("level_fail_mfzs_video_success");
            Engine.Frame();
            Assert.Null(Ui("Sprite/ReLiveUI"));
            Assert.True(Ball.isWudi);
            Engine.Frames(10);
            Assert.True(Score > float.Parse(point)); // the distance goes on

            // Ten seconds let the invincibility from the revive run out, so the next crash
            // destroys the ball.
            Engine.Seconds(10);
            Crash(); // a second crash asks for nothing: straight to the fail screen
            Assert.NotNull(Ui("Sprite/ReplayUI2"));
            Assert.Null(Ui("Sprite/ReLiveUI"));
        });

        [Fact]
        public void Without_a_revive_the_fail_screen_shows_score_and_best_and_replay_starts_anew() => Sandbox.Run(() =>
        {
            // A best score of 1 is beaten by any run of 60 frames, so the saved best must become
            // this run's score.
            PlayerPrefs.SetFloat("run_point", 1);
            Enter();
            Commands.Click("Sprite/LoginUI/bg");
            Engine.Frames(60);
            Crash();
            string point = Ui("Sprite/FightUI/pointTxt").text;
            // With no revive video ready, ReplayUI2 opens showing this score, which equals the
            // best and is stored in run_point.
            Commands.Sdk("level_fail_mfzs_ready_fail");
            Assert.Equal(point, Ui("Sprite/ReplayUI2/pointTxt").text);
            Assert.Equal(float.Parse(point), float.Parse(Ui("Sprite/ReplayUI2/maxPoint").text));
            Assert.Equal(float.Parse(point), PlayerPrefs.GetFloat("run_point"));

            Commands.Click("Sprite/ReplayUI2/homeBtn");
            Assert.Null(Ui("Sprite/ReplayUI2"));
            Assert.Equal(float.Parse(point), float.Parse(Ui("Sprite/LoginUI/maxPoint").text));
            Commands.Click("Sprite/LoginUI/bg");
            // The new run starts from a distance under 1, not from the previous score.
            Assert.True(Score < 1);
            Crash(); // the revive is offered again, and giving it up shows the fail screen
            Commands.Sdk("level_fail_mfzs_ready_success");
            // Tapping ReLiveUI's background gives up the revive.
            Commands.Click("Sprite/ReLiveUI/bg");
            Assert.Null(Ui("Sprite/ReLiveUI"));
            Assert.NotNull(Ui("Sprite/ReplayUI2"));
        });

        [Fact]
        public void The_run_prefs_keep_the_best_score_coins_and_owned_skins() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetFloat("run_point", 30);
            PlayerPrefs.SetString("run_skin", "1,4");
            PlayerPrefs.SetInt("run_money", 20);
            var user = UserManager.GetInst();
            // UserManager reads all three prefs when it is first fetched. No scene is loaded in
            // this test.
            Assert.Equal((30f, 20), (user.maxPoint, user.money));
            // A lower point leaves both the best score and the pref at 30. A higher one, 31.5,
            // replaces both.
            user.setPoint(12);
            Assert.Equal((30f, 30f), (user.maxPoint, PlayerPrefs.GetFloat("run_point")));
            user.setPoint(31.5f);
            Assert.Equal((31.5f, 31.5f), (user.maxPoint, PlayerPrefs.GetFloat("run_point")));
            // A call that would leave the money below zero stores 0 instead.
            user.setMoney(-50);
            Assert.Equal((0, 0), (user.money, PlayerPrefs.GetInt("run_money")));
            // A new skin is appended to the comma list after those already owned.
            user.setSkin("9");
            Assert.Equal("1,4,9", PlayerPrefs.GetString("run_skin"));
            // The offered skin is one that is not yet owned. Once all 21 are owned, there is none
            // to offer.
            Assert.DoesNotContain(user.hasCanGetSkin(), new[] { "1", "4", "9" });
            for (int i = 1; i <= 21; i++) user.setSkin("" + i);
            Assert.Equal("", user.hasCanGetSkin());
        });

        [Fact]
        public void Skin_shop_carousel_buys_with_coins_and_selects_the_centred_skin() => Sandbox.Run(() =>
        {
            // 600 coins pay for skin 2 at 100 but not for skin 21 at 4500.
            PlayerPrefs.SetInt("run_money", 600);
            Enter();
            Commands.Click("Sprite/LoginUI/skinBtn");
            var shop = (GComponent)Ui("Sprite/SkinUI");
            Assert.Equal(2, shop.GetController("c1").selectedIndex); // skin 1, in use
            Do("drag 300 600 108 600 5"); // one and a half items to the left: skin 2 is second in view
            Assert.Equal(0, shop.GetController("c1").selectedIndex);
            Assert.Equal("100", Ui("Sprite/SkinUI/buyItem/txt").text);
            Commands.Click("Sprite/SkinUI/buyItem");
            // 600 - 100 = 500, and skin 2 joins the owned list after skin 1.
            Assert.Equal(500, PlayerPrefs.GetInt("run_money"));
            Assert.Equal("1,2", PlayerPrefs.GetString("run_skin"));
            // After buying, the controller shows owned but not in use (1). Select then moves it to
            // in use (2).
            Assert.Equal(1, shop.GetController("c1").selectedIndex);
            Commands.Click("Sprite/SkinUI/selectBtn");
            Assert.Equal(2, shop.GetController("c1").selectedIndex);
            Assert.Equal("skin_1", Ball.transform.Find("GameObject/Sphere").GetComponent<MeshRenderer>().material.mainTexture.name);

            Do("drag 200 600 456 600 5"); // two items back: the list loops round to skin 21
            // 500 coins are short of 4500, so the buy button is disabled.
            Assert.Equal("4500", Ui("Sprite/SkinUI/buyItem/txt").text);
            Assert.False(Ui("Sprite/SkinUI/buyItem").enabled);
            Assert.False(Ui("Sprite/SkinUI/video").visible); // no skin video was ready when the menu opened
            Commands.Click("Sprite/SkinUI/closeBtn");
            // Reopening the shop centres the skin that is in use, skin 2, and still marks it in
            // use.
            Commands.Click("Sprite/LoginUI/skinBtn");
            Assert.Equal(2, UserManager.GetInst().currentSkin);
            Assert.Equal(2, ((GComponent)Ui("Sprite/SkinUI")).GetController("c1").selectedIndex);
        });

        [Fact]
        public void A_skin_video_unlocks_the_centred_skin_once_the_menu_knows_the_video_is_ready() => Sandbox.Run(() =>
        {
            Enter();
            // The ready answer comes before the run. The shop only shows the video button after
            // the menu has been reopened, so the test goes through a crash, the fail screen and
            // home first.
            Commands.Sdk("skin_ready_success");
            Commands.Click("Sprite/LoginUI/bg");
            Crash();
            Commands.Sdk("level_fail_mfzs_ready_fail");
            // A ready skin video makes the first fail offer FreeGiftOld, which has to be closed to
            // reach the fail screen's home button.
            Commands.Click("Sprite/FreeGiftOld/closeBtn");
            Commands.Click("Sprite/ReplayUI2/homeBtn");
            Commands.Click("Sprite/LoginUI/skinBtn");
            Do("drag 400 600 80 600 5"); // two and a half items on: skin 3
            Commands.Click("Sprite/SkinUI/video");
            // The centred skin is recorded before the video plays, and the video's success unlocks
            // that same id.
            Assert.Equal("3", UserManager.GetInst().seeVideoSkinId);
            Commands.Sdk("skin_video_success");
            Assert.Contains("3", PlayerPrefs.GetString("run_skin").Split(','));
            // GiftWin's controller at 0 is the skin page; the wheel test shows 1 for coins.
            Assert.Equal(0, ((GComponent)Ui("Sprite/GiftWin")).GetController("c1").selectedIndex);
            Assert.Equal(3, UserManager.GetInst().currentSkin);
        });

        [Fact]
        public void After_a_fail_the_wheel_video_spins_to_a_prize_that_is_paid_out() => Sandbox.Run(() =>
        {
            Enter();
            Commands.Sdk("rotary_mfzs_ready_success");
            Commands.Click("Sprite/LoginUI/bg");
            Crash();
            Commands.Sdk("level_fail_mfzs_ready_fail");
            // With no skin video ready, the fail offers the wheel, not the free skin.
            Assert.Null(Ui("Sprite/FreeGiftOld"));
            Commands.Click("Sprite/GiftView/btn");
            Commands.Sdk("rotary_mfzs_video_success");
            // The wheel button stops taking touches once the spin starts, and the spin settles
            // within 5 s.
            Assert.False(Ui("Sprite/GiftView/btn").touchable);
            Engine.Seconds(5);

            // Taking away 17 full turns leaves the stop angle, and its index in the list picks the
            // prize. For example, 90 gives index 5.
            int angle = (int)Ui("Sprite/GiftView/n0").rotation - 360 * 17;
            int prize = new List<int> { -315, -135, -45, -225, 0, 90, 180, 270 }.IndexOf(angle);
            var win = (GComponent)Ui("Sprite/GiftWin");
            if (prize < 4)
            {
                // Indexes 0 to 3 pay 20, 50, 100 or 250 coins. The run started with none, so the
                // balance equals the prize.
                int coins = new[] { 20, 50, 100, 250 }[prize];
                Assert.Equal(1, win.GetController("c1").selectedIndex);
                Assert.Equal("获得" + coins + "钻石", win.GetChild("txt2").text);
                Assert.Equal(coins, PlayerPrefs.GetInt("run_money"));
            }
            else
            {
                Assert.Equal(0, win.GetController("c1").selectedIndex);
                // Indexes 4 to 7 grant skins 10 to 13 (prize + 6), added after skin 1 and put in
                // use. For example, index 5 gives skin 11.
                Assert.Equal("1," + (prize + 6), PlayerPrefs.GetString("run_skin"));
                Assert.Equal(prize + 6, UserManager.GetInst().currentSkin);
            }
        });

        [Fact]
        public void The_free_skin_offer_comes_on_every_third_fail_while_a_skin_is_left() => Sandbox.Run(() =>
        {
            Enter();
            Commands.Sdk("skin_ready_success");
            Commands.Sdk("rotary_mfzs_ready_success");
            Commands.Click("Sprite/LoginUI/bg");
            Crash();
            Commands.Sdk("level_fail_mfzs_ready_fail");
            // The offered skin is drawn during the fail. The loader's icon url and the unlocked
            // skin both use this id.
            string id = UserManager.GetInst().seeVideoSkinId;
            Assert.Equal("ui://Main_RunBall/icon_" + id, ((GLoader)Ui("Sprite/FreeGiftOld/loader")).url);
            // While the free skin is offered, the wheel is not shown on the same fail.
            Assert.Null(Ui("Sprite/GiftView"));
            Commands.Click("Sprite/FreeGiftOld/btn");
            Assert.Null(Ui("Sprite/FreeGiftOld"));
            Commands.Sdk("skin_video_success");
            Assert.Equal("1," + id, PlayerPrefs.GetString("run_skin"));
            Assert.Equal(int.Parse(id), UserManager.GetInst().currentSkin);
            Commands.Click("Sprite/GiftWin/replayBtn2");

            // Fails 2 and 3 show the wheel and fail 4 brings the free skin back, which makes the
            // first and fourth fails the skin offers.
            for (int fail = 2; fail <= 4; fail++)
            {
                FailAgain();
                Assert.Equal(fail == 4, Ui("Sprite/FreeGiftOld") != null);
                Assert.Equal(fail != 4, Ui("Sprite/GiftView") != null);
                // Whichever offer screen is open gets closed, so the next FailAgain finds the fail
                // screen's home button.
                Commands.Click(fail == 4 ? "Sprite/FreeGiftOld/closeBtn" : "Sprite/GiftView/CloseBtn");
            }
        });
    }
}
