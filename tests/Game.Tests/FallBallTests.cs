/*
 * Plays FallBall end to end through the host's hub entry. Tests drive it with clicks on FairyGUI
 * paths, touches held at the screen centre, SDK answers and engine time. They then check
 * PlayerPrefs counters, FairyGUI texts and visibility, and static game state. Enter boots the
 * player, opens the game, waits for the menu and makes any engine exception fail the test. Click
 * and Sdk each add a frame so their effect is visible at once. At schedules by time since the
 * scene loaded, which is how tests meet the stop block's window and the later towers.
 */
using System.Linq;
using System.Runtime.ExceptionServices;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // FallBall entered through the hub's own entry (the host's "game 2"), played with the host's taps, touches and SDK answers.
    // The level layout (host/Scenes/FallBall.cs): tower 0 has 29 obstacles and a diamond, tower 1 three
    // obstacles and the treasure (health 2); a stop block crosses the line of fire 7.3-8.7 s into a level.
    public class FallBallTests
    {
        static void Enter()
        {
            // Rethrowing with the captured stack turns an exception inside any frame into a
            // failure of the running test.
            Engine.OnException += ex => ExceptionDispatchInfo.Capture(ex).Throw();
            Host.Player.Boot();
            Host.Commands.Game("2");
            Engine.Seconds(1.4f); // the level loads behind the loading screen, the menu shows a second later
        }

        static GObject Ui(string path) => Host.Commands.FindUi(path);
        /// <summary>
        /// One frame after the command lets the click or the SDK answer take effect before the next
        /// assert.
        /// </summary>
        static void Click(string path) { Host.Commands.Click(path); Engine.Frame(); }
        static void Sdk(string evt) { Host.Commands.Sdk(evt); Engine.Frame(); }
        /// <summary>
        /// A touch held at the centre of the 640 by 1136 screen for the given number of frames; the
        /// cannon fires while it is held.
        /// </summary>
        static void Fire(int frames) => new Host.Commands(System.IO.TextWriter.Null).Run("touch 320 568 " + frames);
        /// <summary>
        /// Runs the gap between the given time and Time.timeSinceLevelLoad. For example, 1.4 s into
        /// the scene, At(3.1f) runs 1.7 s.
        /// </summary>
        static void At(float levelTime) => Engine.Seconds(levelTime - Time.timeSinceLevelLoad);
        static int Pref(string key) => PlayerPrefs.GetInt(key);
        /// <summary>
        /// The chosen skin's cannon. Its height above Player tells which skin is on: 1.15 for skin
        /// 1.
        /// </summary>
        static GameObject Cannon() => GameObject.Find("choosedPlayer");

        // Play, clear tower 0 (30 shots), move on, and hit tower 1 until the treasure opens.
        static void PlayToTreasure()
        {
            Click("Sprite/MainUI/btn_play");
            At(3.1f);
            // 200 held frames from 3.1 s clear tower 0's 29 obstacles and its diamond. At 12.6 s,
            // 60 more frames go into tower 1 until the treasure's health is gone.
            Fire(200);
            At(12.6f);
            Fire(60);
            Assert.True(Object.FindObjectOfType<Treasure>().TreasureHealth <= 0);
        }

        [Fact]
        public void Menu_opens_the_level_picker_and_the_skin_shop_and_plays_the_saved_level() => Sandbox.Run(() =>
        {
            // WinTime is the saved level, so 3 loads Level3 on entry.
            PlayerPrefs.SetInt("WinTime", 3);
            Enter();
            Assert.Equal("Level3", SceneManager.GetActiveScene().name);

            Click("Sprite/MainUI/btn_levels");
            Assert.True(Ui("Sprite/LevelsUI").visible);
            // Entries #0 to #2 read 1, 2 and 3, and the fourth entry, #3, is locked.
            Assert.Equal(new[] { "1", "2", "3" }, new[] { 0, 1, 2 }.Select(i => Ui("Sprite/LevelsUI/list/#" + i + "/tex_num").text).ToArray());
            Assert.True(Ui("Sprite/LevelsUI/list/#3/img_lock").visible);
            Click("Sprite/LevelsUI/list/#3"); // locked: nothing happens
            Assert.True(Ui("Sprite/LevelsUI").visible);
            // Entry #1 loads Level2 and closes the picker.
            Click("Sprite/LevelsUI/list/#1");
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
            Assert.False(Ui("Sprite/LevelsUI").visible);

            Click("Sprite/MainUI/btn_pifu");
            Assert.True(Ui("Sprite/SkinUI").visible);
            // Leaving the skin shop reloads the saved level, Level3, not the one picked.
            Click("Sprite/SkinUI/btn_home");
            Assert.False(Ui("Sprite/SkinUI").visible);
            Assert.Equal("Level3", SceneManager.GetActiveScene().name);

            Engine.Frames(2);
            // Play hides the menu, shows level 3 in the game UI and starts the game.
            Click("Sprite/MainUI/btn_play");
            Assert.False(Ui("Sprite/MainUI").visible);
            Assert.Equal("3", Ui("Sprite/GameUI/Tex_levelNum").text);
            Assert.True(GameManager._gameManager.GameStarted);
        });

        [Fact]
        public void Back_leaves_for_the_hub_which_unloads_the_bundle() => Sandbox.Run(() =>
        {
            Enter();
            // The game's scenes come from the fallball.unity3d bundle held in PayManager.ab.
            Assert.Equal("fallball.unity3d", PayManager.ab.name);
            Click("Sprite/MainUI/backBtn");
            Engine.Frames(2);
            Assert.Equal("AllGaneMainScene", SceneManager.GetActiveScene().name);
            // Back unloads the bundle and removes the game's UI and AudioManager, so a level scene
            // no longer loads.
            Assert.Null(PayManager.ab);
            Assert.Null(GameObject.Find("MainUI_FallBall"));
            Assert.Null(GameObject.Find("AudioManager"));
            Assert.True(Ui("Sprite/GameUI") == null && Ui("rebirthUI") == null);
            SceneManager.LoadScene("Level1"); // without the bundle no level scene resolves
            Engine.Frame();
            Assert.Equal("AllGaneMainScene", SceneManager.GetActiveScene().name);
        });

        [Fact]
        public void Held_taps_fire_every_tenth_second_score_obstacles_and_the_diamond_and_fill_the_super_bullet_bar() => Sandbox.Run(() =>
        {
            Enter();
            Click("Sprite/MainUI/btn_play");
            Assert.Equal("1", Ui("Sprite/GameUI/Tex_levelNum").text);
            At(3.1f);
            Fire(20); // 1/3 s: three shots at the first level's 0.1 s rate (a shot every 7th frame)
            Engine.Seconds(0.5f);
            // The three shots show in Shots and the destroyed counter, leaving 26 of tower 0's 29
            // obstacles.
            Assert.Equal(3, Pref("Shots"));
            Assert.Equal("3", Ui("Sprite/GameUI/tex_destroyNum").text);
            Assert.Equal(26, GameManager._gameManager.CurrentObstaclestoDestroy);

            // 180 more frames finish tower 0. The 29 obstacle shots plus the diamond make 30
            // destroyed, and the diamond is saved as both diamondNum and Gem.
            Fire(180);
            Engine.Seconds(0.5f);
            Assert.Equal(29, Pref("Shots"));
            Assert.Equal((1, 1), (Pref("diamondNum"), Pref("Gem")));
            Assert.Equal(("30", "1"), (Ui("Sprite/GameUI/tex_destroyNum").text, Ui("Sprite/GameUI/tex_diamondNum").text));
            Assert.Equal(1, Pref("superBulletNumber")); // the bar (83, 4 a shot, +0.1 a frame) passed -5
            Assert.Equal("1", Ui("Sprite/GameUI/cd/tex_superBulletNum").text);
            Assert.True(Object.FindObjectOfType<PlayerController>().IsMoving); // on to tower 1
        });

        [Fact]
        public void The_super_shot_and_the_freeze_spend_their_saved_counts() => Sandbox.Run(() =>
        {
            // Two super bullets and one freeze are saved before entering, and GameUI shows both
            // counts.
            PlayerPrefs.SetInt("superBulletNumber", 2);
            PlayerPrefs.SetInt("coolDownNumb", 1);
            Enter();
            Sdk("dj_mfzs_ready_success"); // the answer to GameUI's IsAdReady("dj_mfzs"): the freeze button shows
            Click("Sprite/MainUI/btn_play");
            Assert.Equal(("2", "1"), (Ui("Sprite/GameUI/cd/tex_superBulletNum").text, Ui("Sprite/GameUI/cooldown/tex_coolDownNum").text));
            At(3.1f);

            Click("Sprite/GameUI/cd"); // charges 2 s, then a super bullet every 0.1 s for 2.8 s
            Assert.Equal(1, Pref("superBulletNumber"));
            Assert.Equal("1", Ui("Sprite/GameUI/cd/tex_superBulletNum").text);
            // Five seconds cover the charge and the burst, which clear all 29 obstacles. Normal
            // firing is then allowed again.
            Engine.Seconds(5f);
            Assert.Equal(29, Pref("Shots"));
            Assert.True(GameManager._gameManager.CanFire);

            // The freeze spends its count and slows GameManager.coolDownSpeed to 0.2. 5.2 s later
            // the speed is back at 1 and the full-cooldown image is hidden.
            Click("Sprite/GameUI/cooldown");
            Assert.Equal(0, Pref("coolDownNumb"));
            Assert.Equal(0.2f, GameManager.coolDownSpeed);
            Engine.Seconds(5.2f);
            Assert.Equal(1f, GameManager.coolDownSpeed);
            Assert.False(Ui("Sprite/GameUI/cooldown/img_fullcd").visible);
        });

        [Fact]
        public void Win_shows_a_reward_panel_the_video_boosts_and_next_level_loads_the_new_WinTime() => Sandbox.Run(() =>
        {
            Enter();
            Sdk("dj_mfzs_ready_success");
            PlayToTreasure();
            Random.InitState(8); // no free card (9), the diamond panel (16)
            Engine.Seconds(4.5f);
            // The win raises WinTime to 2 and adds the level's diamond reward.
            Assert.Equal(2, Pref("WinTime"));
            Assert.Equal(1 + 4, Pref("diamondNum")); // the diamond, then (2 / 10 + 1) * 4
            Assert.True(Ui("Sprite/WinUI").visible);
            Assert.Equal(0, Ui("Sprite/WinUI").asCom.GetController("c1").selectedIndex);
            Assert.Equal("5", Ui("Sprite/WinUI/diamondPanel/Tex_diamondNum").text); // 4 + towers 2 - 1
            // The double button's 3 is the multiple: its video adds 5 * 3 = 15, and the button
            // then hides.
            Assert.Equal("3", Ui("Sprite/WinUI/diamondPanel/btn_doubleRecive/Text_rewardNum").text);

            Click("Sprite/WinUI/diamondPanel/btn_doubleRecive");
            Sdk("dj_mfzs_video_success");
            Assert.Equal(5 + 5 * 3, Pref("diamondNum"));
            Assert.False(Ui("Sprite/WinUI/diamondPanel/btn_doubleRecive").visible);

            // Next level loads Level2 from the new WinTime.
            Click("Sprite/WinUI/btn_nextLevel");
            Assert.Equal("Level2", SceneManager.GetActiveScene().name);
            Assert.Equal("2", Ui("Sprite/GameUI/Tex_levelNum").text);
            Engine.Frames(2);
            Assert.Equal(0.06f, Object.FindObjectOfType<PlayerController>().fireRate); // back within 180 s
        });

        [Fact]
        public void The_free_card_video_hands_out_a_gift_then_the_win_screen() => Sandbox.Run(() =>
        {
            Enter();
            Sdk("dj_mfzs_ready_success");
            PlayToTreasure();
            Random.InitState(1); // 2: the free card screen
            Engine.Seconds(4.5f);
            Assert.True(Ui("Sprite/FreeCardUI").visible);
            Assert.False(Ui("Sprite/WinUI").visible);
            Engine.Seconds(0.5f); // the cards listen once the intro has played
            // Picking card n5 sets GameManager.CDTYPE to 20 before its video plays.
            Click("Sprite/FreeCardUI/n5");
            Assert.Equal(20, GameManager.CDTYPE);
            Random.InitState(8); // gift 3: a skin, number 1
            Sdk("dj_mfzs_video_success");
            Assert.False(Ui("Sprite/FreeCardUI").visible);
            // Gift page 2 shows skin tb_1 and puts it on the cannon at once. The cannon sits 1.15
            // above Player, as after buying skin 1.
            Assert.Equal(2, Ui("Sprite/GetGiftUI").asCom.GetController("c1").selectedIndex);
            Assert.Equal("ui://MainView/tb_1", ((GLoader)Ui("Sprite/GetGiftUI/img3")).url);
            Assert.Equal(1.15f, Cannon().transform.position.y - GameObject.Find("Player").transform.position.y, 3);

            // Tapping the gift's background leads on to the win screen within 0.6 s.
            Click("Sprite/GetGiftUI/GetGiftBG");
            Engine.Seconds(0.6f);
            Assert.True(Ui("Sprite/WinUI").visible);
        });

        [Fact]
        public void A_diamond_gift_shows_the_diamonds_it_adds() => Sandbox.Run(() =>
        {
            Enter();
            Sdk("dj_mfzs_ready_success");
            PlayToTreasure();
            Random.InitState(1); // 2: the free card screen
            Engine.Seconds(5f);
            Click("Sprite/FreeCardUI/n5");
            int diamonds = Pref("diamondNum");
            Random.InitState(0); // gift 2: diamonds
            Sdk("dj_mfzs_video_success");
            Assert.Equal(1, Ui("Sprite/GetGiftUI").asCom.GetController("c1").selectedIndex);
            // The gift's text equals the diamonds the gift actually added.
            Assert.Equal((Pref("diamondNum") - diamonds).ToString(), Ui("Sprite/GetGiftUI/tex_diamondNum").text);
        });

        [Fact]
        public void A_stop_block_ends_the_run_the_video_revives_once_then_the_fail_screen_offers_a_reward_and_replays() => Sandbox.Run(() =>
        {
            Enter();
            Sdk("dj_mfzs_ready_success");
            Click("Sprite/MainUI/btn_play");
            // At 7.5 s the stop block is in the line of fire, and ten frames of shots hit it and
            // end the run.
            At(7.5f);
            Fire(10);
            Engine.Seconds(0.3f); // the shots reach the stop
            Assert.False(GameManager._gameManager.GameStarted);
            // With the fail video ready, the revive screen opens instead of the fail screen.
            Sdk("level_fail_mfzs_ready_success");
            Assert.True(Ui("rebirthUI").visible);
            Engine.Seconds(1f);
            // The revive button is used a second later, and its video's success answer restarts
            // the run.
            Click("rebirthUI/btn_rebirth");
            Sdk("level_fail_mfzs_video_success");
            Assert.False(Ui("rebirthUI").visible);
            Assert.True(GameManager._gameManager.GameStarted);
            // At 9 s the stop has passed, so ten held frames fire two shots that count.
            At(9f);
            int shots = Pref("Shots");
            Fire(10);
            Engine.Seconds(0.5f);
            Assert.Equal(shots + 2, Pref("Shots"));

            At(19.5f); // the stop comes round again: no second revive
            Fire(10);
            Engine.Seconds(0.3f);
            // With the revive used, the second stop opens the fail screen directly. Its page, 0 or
            // 1, picks whether the reward video gives a super bullet or a freeze.
            Assert.True(Ui("Sprite/FailUI").visible);
            int page = Ui("Sprite/FailUI").asCom.GetController("c1").selectedIndex;
            string panel = page == 0 ? "superBulletPanel" : "coolDownPanel";
            Click("Sprite/FailUI/" + panel + "/btn_doubleRecive");
            Sdk("dj_mfzs_video_success");
            Assert.Equal(1, Pref(page == 0 ? "superBulletNumber" : "coolDownNumb"));
            Assert.True(Ui("Sprite/GetGiftUI").visible);

            // Play again reloads Level1 with a new GameManager and a full tower: 29 obstacles and
            // the diamond.
            var before = GameManager._gameManager;
            Click("Sprite/FailUI/btn_again");
            Engine.Frame();
            Assert.Equal("Level1", SceneManager.GetActiveScene().name);
            Assert.NotSame(before, GameManager._gameManager);
            Assert.False(Ui("Sprite/FailUI").visible);
            Assert.Equal(30, GameObject.Find("Station0/Tower").transform.childCount);
        });

        [Fact]
        public void Without_a_revive_the_fail_screen_opens_when_no_video_is_ready_or_the_countdown_ends() => Sandbox.Run(() =>
        {
            Enter();
            Click("Sprite/MainUI/btn_play");
            At(7.5f);
            Fire(10);
            Engine.Seconds(0.3f);
            // With the video not ready, the fail screen opens at once and offers no reward panel.
            Sdk("level_fail_mfzs_ready_fail");
            Assert.True(Ui("Sprite/FailUI").visible);
            Assert.False(Ui("Sprite/FailUI/superBulletPanel").visible || Ui("Sprite/FailUI/coolDownPanel").visible); // no video ready

            Click("Sprite/FailUI/btn_again");
            At(7.5f);
            Fire(10);
            Engine.Seconds(0.3f);
            Sdk("level_fail_mfzs_ready_success");
            // With the video ready, the revive screen stays about ten seconds, visible at 9.5 s
            // and gone at 10 s. The fail screen then takes over.
            Engine.Seconds(9.5f);
            Assert.True(Ui("rebirthUI").visible);
            Engine.Seconds(0.5f);
            Assert.False(Ui("rebirthUI").visible);
            Assert.True(Ui("Sprite/FailUI").visible);
        });

        [Fact]
        public void Skins_cost_500_each_step_stay_bought_and_the_chosen_one_is_the_cannon() => Sandbox.Run(() =>
        {
            // 1200 diamonds cover the first skin, so the shop button shows its red dot.
            PlayerPrefs.SetInt("diamondNum", 1200);
            Enter();
            Assert.True(Ui("Sprite/MainUI/btn_pifu/img_hongDian").visible);
            Click("Sprite/MainUI/btn_pifu");
            // Skin i costs 500 * i, and tb_0 is owned from the start.
            Assert.Equal(new[] { "500", "1000", "1500", "2000", "2500", "3000" },
                new[] { 1, 2, 3, 4, 5, 6 }.Select(i => Ui("Sprite/SkinUI/list/tb_" + i + "/tex_diamondNum").text).ToArray());
            Assert.True(Ui("Sprite/SkinUI/list/tb_0/tex_hadIt").visible);

            var page = Ui("Sprite/SkinUI").asCom.GetController("c1");
            // Skin 3 is too expensive, so page 2 opens with the not-enough tip.
            Click("Sprite/SkinUI/list/tb_3");
            Assert.Equal(2, page.selectedIndex); // not enough diamonds
            Assert.Equal((true, false), (Ui("Sprite/SkinUI/NotEnoughTip").visible, Ui("Sprite/SkinUI/skinTipUI").visible));
            Click("Sprite/SkinUI/NotEnoughTip/btn_close");
            Assert.False(Ui("Sprite/SkinUI/NotEnoughTip").visible);
            Click("Sprite/SkinUI/list/tb_1");
            Assert.Equal(1, page.selectedIndex);
            Assert.Equal((false, true), (Ui("Sprite/SkinUI/NotEnoughTip").visible, Ui("Sprite/SkinUI/skinTipUI").visible));
            Assert.Equal("500", Ui("Sprite/SkinUI/skinTipUI/tex_diamondNum").text);
            // Buying skin 1 takes 500, saves itemIndex1 and raises nextSkinDiamond to 1000.
            Click("Sprite/SkinUI/skinTipUI/btn_unLock");
            Assert.Equal((700, 1, 1000), (Pref("diamondNum"), Pref("itemIndex1"), Pref("nextSkinDiamond")));
            // The unlock panel goes with its page, so a second tap buys nothing.
            Assert.Contains("hidden", Assert.Throws<System.InvalidOperationException>(() => Click("Sprite/SkinUI/skinTipUI/btn_unLock")).Message);
            Assert.Equal(700, Pref("diamondNum"));
            Assert.True(Ui("Sprite/SkinUI/list/tb_1/tex_hadIt").visible);
            // The game UI's diamond count follows the purchase.
            Assert.Equal("700", Ui("Sprite/GameUI/tex_diamondNum").text);

            Click("Sprite/SkinUI/btn_home");
            // The red dot clears, since 700 is below the next price of 1000.
            Assert.False(Ui("Sprite/MainUI/btn_pifu/img_hongDian").visible); // 700 < 1000
            Engine.Frames(2);
            // After the reload, the bought skin is the cannon.
            Assert.Equal(1.15f, Cannon().transform.position.y - GameObject.Find("Player").transform.position.y, 3);

            Click("Sprite/MainUI/btn_pifu");
            Assert.True(Ui("Sprite/SkinUI/list/tb_1/tex_hadIt").visible);
            Assert.True(Ui("Sprite/SkinUI/list/tb_1/img_gou").visible);
        });

        [Fact]
        public void Wins_pay_more_every_ten_stop_counting_at_200_and_the_fire_rate_waits_on_the_last_win() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("WinTime", 9);
            Enter();
            // No win yet this session, so the base rate 0.1 applies.
            Assert.Equal(0.1f, Object.FindObjectOfType<PlayerController>().fireRate); // no win this session yet
            Click("Sprite/MainUI/btn_play");
            // A treasure health of 0 wins the level without firing.
            Object.FindObjectOfType<Treasure>().TreasureHealth = 0;
            Engine.Seconds(4.5f);
            // Reaching WinTime 10 pays (10 / 10 + 1) * 4 = 8 diamonds.
            Assert.Equal((10, 8), (Pref("WinTime"), Pref("diamondNum")));
            Click("Sprite/WinUI/btn_home");
            Assert.Equal("Level10", SceneManager.GetActiveScene().name);
            Engine.Frames(2);
            Assert.Equal(0.06f, Object.FindObjectOfType<PlayerController>().fireRate); // back within 180 s

            PlayerPrefs.SetInt("WinTime", 200);
            // LastEndTime moved 181 s back puts the last win outside the 180 s window, so the rate
            // returns to 0.1.
            GameManager.LastEndTime = System.DateTime.Now.AddSeconds(-181);
            Click("Sprite/MainUI/btn_pifu");
            Click("Sprite/SkinUI/btn_home"); // reloads the level
            Engine.Frames(2);
            Assert.Equal("Level200", SceneManager.GetActiveScene().name);
            Assert.Equal(0.1f, Object.FindObjectOfType<PlayerController>().fireRate);
            Object.FindObjectOfType<Treasure>().TreasureHealth = 0;
            Engine.Seconds(4.5f);
            // At WinTime 200 a win neither counts nor pays: both values stay at 200 and 8.
            Assert.Equal((200, 8), (Pref("WinTime"), Pref("diamondNum")));
        });
    }
}
