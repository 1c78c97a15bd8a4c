/*
 * Drives the maze game end to end through the host's command layer. Each test runs in Sandbox.Run,
 * boots a player, saves a level in PlayerPrefs and enters the game from the hub. It then clicks UI
 * paths, sends drags, keys and SDK callback strings, and steps the engine clock. The helpers are
 * used in order: Enter boots and loads, Play starts the level, and Swipe drags and lets the slide
 * settle. The readers Ui, Text, Page, Cell and Game look state up again on every call, so they
 * always see the current scene's objects.
 */
using System.IO;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The maze game (IXBEDOR), entered through the hub's own entry (the host's "game 9"). The level scenes are one ring maze:
    // 16 tiles around a block of walls, the ball at its lower left; up, right, down, left paints them all.
    public class IXBEDORTests
    {
        /// <summary>
        /// Each string is the argument of the host's drag command. Up and Down keep the first and
        /// third numbers at 320 and swap 300 and 800 in the other two, while Right and Left keep
        /// those two at 500 and swap 100 and 500 in the first and third.
        /// </summary>
        const string Up = "320 300 320 800", Right = "100 500 500 500", Down = "320 800 320 300", Left = "500 500 100 500";

        /// <summary>
        /// The level must be written before entering game 9, because the entry reads it to pick the
        /// scene. The 1.4 s wait is the loading screen's span: the menu test still sees it at 0.2 s
        /// and no longer sees it after a further 1.2 s.
        /// </summary>
        static void Enter(int level)
        {
            Host.Player.Boot();
            PlayerPrefs.SetInt("LevelIXBEDOR", level);
            Host.Commands.Game("9");
            Engine.Seconds(1.4f);
        }

        static void Play()
        {
            // Five frames let the game screen and any guide appear before the first swipe.
            Host.Commands.Click("Sprite/MainUI/btn_play");
            Engine.Frames(5);
        }

        static void Swipe(string drag)
        {
            // A fresh Commands writing to TextWriter.Null drops the command's output. The 0.3 s
            // wait lets the ball finish its slide so that Cell and the painted count are read
            // after it stops.
            new Host.Commands(TextWriter.Null).Run("drag " + drag);
            Engine.Seconds(0.3f);
        }

        static GObject Ui(string path) => Host.Commands.FindUi(path);
        static string Text(string path) => Ui(path).text;
        /// <summary>
        /// Reads the component's "c1" controller. On WinUI the tests pair index 0 with a win
        /// (GameState 0) and index 1 with a fail (GameState 1).
        /// </summary>
        static int Page(string path) => ((GComponent)Ui(path)).GetController("c1").selectedIndex;
        // The ball's grid cell (x, z): after a slide it recoils off the wall and bounces in place.
        static Vector2 Cell => new Vector2(Mathf.Round(BallMove.Instance.transform.position.x), Mathf.Round(BallMove.Instance.transform.position.z));
        /// <summary>
        /// Looked up on every access, so it finds the manager of whatever level scene is loaded
        /// now.
        /// </summary>
        static GameManager_IXBEDOR Game => Object.FindObjectOfType<GameManager_IXBEDOR>();

        [Fact]
        public void Menu_comes_after_the_loading_screen_over_the_saved_level_and_opens_skins_wheel_and_the_hub() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            PlayerPrefs.SetInt("LevelIXBEDOR", 2);
            Host.Commands.Game("9");
            Engine.Seconds(0.2f);
            // At 0.2 s the loading screen still covers the menu; at 1.4 s it is gone and the level
            // scene, named after the saved level ("2"), is active behind the menu.
            Assert.NotNull(Ui("Sprite/LoadingUI"));
            Engine.Seconds(1.2f);
            Assert.Null(Ui("Sprite/LoadingUI"));
            Assert.Equal("2", SceneManager.GetActiveScene().name);
            // The button stays hidden until the SDK reports the wheel video ready, which happens
            // below before it is clicked.
            Assert.False(Ui("Sprite/MainUI/btn_zhuanPanInMain").visible);

            Host.Commands.Click("Sprite/MainUI/btn_skinInMain");
            // Opening skins replaces the main menu rather than overlaying it; the skin screen's
            // home button brings it back.
            Assert.Null(Ui("Sprite/MainUI"));
            Host.Commands.Click("Sprite/SkinUI/btn_home");
            Engine.Frames(3);
            Host.Commands.Sdk("rotary_mfzs_ready_success");
            Host.Commands.Click("Sprite/MainUI/btn_zhuanPanInMain");
            Assert.NotNull(Ui("Sprite/RotaryTableUI"));
            Host.Commands.Click("Sprite/RotaryTableUI/btnhome");
            Engine.Frames(3);

            // The back button unloads the maze and loads the hub scene by path, so no maze menu
            // button is left.
            Host.Commands.Click("Sprite/MainUI/backBtn");
            Engine.Seconds(0.5f);
            Assert.Equal("Game/MainScene/AllGaneMainScene", SceneManager.GetActiveScene().path);
            Assert.Null(Ui("Sprite/MainUI/btn_play"));
        });

        [Fact]
        public void A_swipe_paints_to_the_wall_a_step_is_counted_and_a_painted_board_wins_the_next_level() => Sandbox.Run(() =>
        {
            Enter(0);
            Play();
            Assert.NotNull(Ui("Sprite/GuideUI"));
            // A fresh level starts with 10 steps, and the guide is shown until the first swipe.
            Assert.Equal("10", Text("Sprite/GameUI/comRemainStep/tex_remainStep"));

            Swipe(Up);
            Assert.Null(Ui("Sprite/GuideUI"));
            // From the lower left cell (0,0), Up slides to (0,4), painting z = 0 to 4, which is 5
            // tiles; one step is spent, 10 to 9.
            Assert.Equal(new Vector2(0, 4), Cell);
            Assert.Equal(5, Game.coveredarea);
            Assert.Equal("9", Text("Sprite/GameUI/comRemainStep/tex_remainStep"));

            Swipe(Right);
            Swipe(Down);
            Swipe(Left);
            // Right adds x = 1 to 4 (4 tiles), Down adds 4 more, and Left adds the 3 left before
            // the painted start, so 5 + 4 + 4 + 3 = 16, the whole ring.
            Assert.Equal(16, Game.coveredarea);
            // The win result appears only after a delay; 3.5 s covers it.
            Engine.Seconds(3.5f);
            Assert.Equal(0, Page("Sprite/WinUI"));
            Assert.Equal(0, GameManager_IXBEDOR.GameState);

            Host.Commands.Click("Sprite/WinUI/btn_nextLevel");
            Engine.Frames(5);
            // The saved level is 0-based and names the scene ("1"), while the label shows it plus
            // one ("2").
            Assert.Equal(1, PlayerPrefs.GetInt("LevelIXBEDOR"));
            Assert.Equal("1", SceneManager.GetActiveScene().name);
            Assert.Equal("2", Text("Sprite/GameUI/LevelInfo/Tex_levelNum"));
        });

        [Fact]
        public void Past_the_last_level_a_random_level_from_30_to_147_loads_and_the_real_level_is_kept() => Sandbox.Run(() =>
        {
            // Level 149 is past the last scene, so a scene in 30 to 147 is drawn, and curLevel
            // keeps 149 for the label and save.
            Enter(149);
            int scene = int.Parse(SceneManager.GetActiveScene().name);
            Assert.InRange(scene, 30, 147);
            Assert.Equal(149, GameManager_IXBEDOR.curLevel);
        });

        [Fact]
        public void Out_of_steps_without_a_ready_revive_video_the_level_fails_and_home_keeps_the_level() => Sandbox.Run(() =>
        {
            Enter(1);
            Play();
            // Five Up and Down pairs spend all 10 steps and end back at (0,0); no revive-ready
            // message was sent, so the fail page follows at once.
            for (int i = 0; i < 5; i++) { Swipe(Up); Swipe(Down); }
            Assert.Equal(0, GameUI_IXBEDOR.stepCount);
            Assert.Equal(1, Page("Sprite/WinUI"));
            Assert.Equal(1, GameManager_IXBEDOR.GameState);
            // Once failed, swipes are ignored: the ball stays at (0,0).
            Swipe(Right);
            Assert.Equal(new Vector2(0, 0), Cell);

            Host.Commands.Click("Sprite/WinUI/btn_home");
            Assert.Equal(1, PlayerPrefs.GetInt("LevelIXBEDOR"));
            Assert.NotNull(Ui("Sprite/MainUI"));
        });

        [Fact]
        public void A_monster_reaching_the_ball_offers_the_countdown_revive_and_the_video_revives_with_five_steps() => Sandbox.Run(() =>
        {
            Enter(3);
            Play();
            var enemy = Object.FindObjectOfType<Enemy_IXBEDOR>();
            Assert.NotNull(enemy);
            // Runs at most 1800 frames, stopping as soon as the monster has taken the player out.
            for (int i = 0; i < 60 * 30 && GameManager_IXBEDOR.player.activeSelf; i++) Engine.Frame();
            Assert.False(GameManager_IXBEDOR.player.activeSelf);
            Assert.NotNull(GameObject.Find("ballBomb"));

            Host.Commands.Sdk("level_fail_mfzs_ready_success");
            Engine.Seconds(2.1f);
            Engine.Seconds(1.1f);
            // The range 8 to 9 allows for frame timing in the countdown read.
            Assert.InRange(int.Parse(Text("Sprite/RebirthUI/tex_countdown")), 8, 9);

            // The video answer revives at once: player active, revive screen gone, steps set to 5,
            // and the monster list still holds its single monster.
            Host.Commands.Sdk("level_fail_mfzs_video_success");
            Assert.True(GameManager_IXBEDOR.player.activeSelf);
            Assert.Null(Ui("Sprite/RebirthUI"));
            Assert.NotNull(Ui("Sprite/GameUI"));
            Assert.Equal(5, GameUI_IXBEDOR.stepCount);
            Assert.Single(GameManager_IXBEDOR.enemyList);
        });

        [Fact]
        public void A_monster_hit_with_no_revive_video_ready_shows_the_fail_result() => Sandbox.Run(() =>
        {
            Enter(3);
            Play();
            for (int i = 0; i < 60 * 30 && GameManager_IXBEDOR.player.activeSelf; i++) Engine.Frame();
            // A video that is not ready skips the revive screen and goes straight to the fail
            // page.
            Host.Commands.Sdk("level_fail_mfzs_ready_fail");
            Assert.Equal(1, Page("Sprite/WinUI"));
            Assert.Null(Ui("Sprite/RebirthUI"));
        });

        [Fact]
        public void A_boss_level_collects_diamonds_until_the_countdown_ends_and_the_video_doubles_them() => Sandbox.Run(() =>
        {
            Enter(5);
            // Seeded after Enter and before Play, so whatever the level draws from Unity's random
            // generator repeats between runs.
            Random.InitState(5);
            Play();
            Assert.True(GameManager_IXBEDOR.isBossLevel);
            Assert.True(Ui("Sprite/GameUI/comCountDown").visible);
            // Four laps of the ring with 2 s pauses gather diamonds while the boss countdown runs.
            for (int i = 0; i < 4; i++) { Swipe(Up); Swipe(Right); Swipe(Down); Swipe(Left); Engine.Seconds(2f); }
            int collected = GameManager_IXBEDOR.diamondNumInBossLev;
            Assert.True(collected > 0);
            // Waits at most 600 frames for the time-over image; after it the count must not grow.
            for (int i = 0; i < 60 * 10 && !Ui("Sprite/GameUI/img_timeOver").visible; i++) Engine.Frame();
            Assert.Equal(collected, GameManager_IXBEDOR.diamondNumInBossLev);
            Assert.Equal("0", Text("Sprite/GameUI/comCountDown/tex_countDown"));
            Engine.Seconds(2.5f);
            Assert.Equal(collected.ToString(), Text("Sprite/GetDiamondInBossUI/tex_diamondInBossUI/tex_diamondNum"));

            Host.Commands.Click("Sprite/GetDiamondInBossUI/btn_doubleRecieve");
            // While the doubling video is pending, the decline button cannot be pressed.
            Assert.False(Ui("Sprite/GetDiamondInBossUI/btn_noThanks").touchable);
            Host.Commands.Sdk("dj_mfzs_video_success");
            // The fresh player starts with no diamonds, so the stored total equals exactly twice
            // the collected number.
            Assert.Equal(collected * 2, PlayerPrefs.GetInt("DiamondNumIXBEDOR"));
            Engine.Seconds(2.5f);
            Assert.Equal(0, Page("Sprite/WinUI"));
        });

        [Fact]
        public void The_back_key_and_exit_during_play_or_on_the_result_screen_go_back_to_the_hub() => Sandbox.Run(() =>
        {
            var commands = new Host.Commands(TextWriter.Null);
            Enter(0);
            Play();
            commands.Run("key Escape");
            commands.Run("click ExitUI2/exitBtn");
            Engine.Seconds(0.3f);
            // Escape opens the hub's exit dialog; its exit button leaves the maze for the hub.
            Assert.NotNull(Ui("Sprite/MainUI/n40"));    // the hub's game list
            // A late video answer for a screen that is gone reaches none of its listeners.
            int errors = 0;
            Engine.OnException += _ => errors++;
            PlayerPrefs.SetInt("watchAwardNum", 2);
            Host.Commands.Sdk("dj_mfzs_video_success");
            // With the maze gone, a late video answer neither throws nor spends a stored credit.
            Assert.Equal((0, 2), (errors, PlayerPrefs.GetInt("watchAwardNum")));

            // Re-entering without Boot keeps the saved level 0, so the same ring is painted again.
            Host.Commands.Game("9");
            Engine.Seconds(1.4f);
            Play();
            foreach (var swipe in new[] { Up, Right, Down, Left }) Swipe(swipe);
            Engine.Seconds(3.5f);
            commands.Run("key Escape");
            commands.Run("click ExitUI2/exitBtn");
            Engine.Seconds(0.3f);
            Assert.NotNull(Ui("Sprite/MainUI/n40"));
            // Winning saves the next level before any result button, so leaving from the result
            // screen still keeps 1.
            Assert.Equal(1, PlayerPrefs.GetInt("LevelIXBEDOR"));
            Host.Commands.Sdk("dj_mfzs_video_success");
            Assert.Equal(2, PlayerPrefs.GetInt("watchAwardNum"));
        });

        [Fact]
        public void Pause_freezes_the_game_resume_keeps_the_steps_and_home_goes_to_the_menu() => Sandbox.Run(() =>
        {
            Enter(1);
            Play();
            Swipe(Up);
            Host.Commands.Click("Sprite/GameUI/btn_Pause");
            // Pause stops time; the swipe that follows neither moves the ball from (0,4) nor
            // spends a step, as the count still reads 9 after resuming.
            Assert.Equal(0f, Time.timeScale);
            Swipe(Right);
            Assert.Equal(new Vector2(0, 4), Cell);

            Host.Commands.Click("Sprite/PauseUI/btn_continueInPause");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("9", Text("Sprite/GameUI/comRemainStep/tex_remainStep"));
            Swipe(Right);
            Assert.Equal(new Vector2(4, 4), Cell);

            Host.Commands.Click("Sprite/GameUI/btn_Pause");
            Host.Commands.Click("Sprite/PauseUI/btn_returnHomeInPause");
            Engine.Frames(3);
            Assert.NotNull(Ui("Sprite/MainUI"));
            // Going home from pause sets state 2 and the level's painted count back to 0.
            Assert.Equal(2, GameManager_IXBEDOR.GameState);
            Assert.Equal(0, Game.coveredarea);
        });

        [Fact]
        public void The_tip_video_paints_the_board_spending_a_stored_credit_and_home_after_the_win_saves_the_next_level() => Sandbox.Run(() =>
        {
            Enter(1);
            PlayerPrefs.SetInt("watchAwardNum", 2);
            Play();
            // With a stored credit, the video answer paints the whole board, spending one credit
            // (2 to 1), and the win follows.
            Host.Commands.Sdk("dj_mfzs_video_success");
            Assert.Equal(1, PlayerPrefs.GetInt("watchAwardNum"));
            Engine.Seconds(3.5f);
            Assert.Equal(0, Page("Sprite/WinUI"));

            Host.Commands.Click("Sprite/WinUI/btn_home");
            Engine.Frames(3);
            // Home after the win saves level 2 and loads its scene behind the menu.
            Assert.Equal(2, PlayerPrefs.GetInt("LevelIXBEDOR"));
            Assert.Equal("2", SceneManager.GetActiveScene().name);
        });

        [Fact]
        public void The_daily_free_spin_stops_on_the_prize_it_pays_and_later_spins_cost_a_video() => Sandbox.Run(() =>
        {
            Enter(0);
            Host.Commands.Sdk("rotary_mfzs_ready_success");
            Host.Commands.Click("Sprite/MainUI/btn_zhuanPanInMain");
            Host.Commands.Click("Sprite/RotaryTableUI/btn_FreeGetGift");
            // While the wheel spins, its home button cannot be pressed.
            Assert.False(Ui("Sprite/RotaryTableUI/btnhome").touchable);
            Engine.Seconds(5f);
            // The rounded rotation, taken mod 360, is split into eight 45° slots; for example, a
            // rotation of 100 gives 100 / 45 = 2, slot 2, 20 diamonds and page 2.
            int slot = Mathf.RoundToInt(Ui("Sprite/RotaryTableUI/RotaryTablePanel/zhuanpan").rotation) % 360 / 45;
            int[] diamonds = { 10, 0, 20, 0, 30, 0, 40, 0 };
            Assert.Equal(slot % 2 == 0 ? 2 : 1, Page("Sprite/RotaryTableUI"));
            Assert.Equal(diamonds[slot], PlayerPrefs.GetInt("DiamondNumIXBEDOR"));
            // Odd slots pay no diamonds but lend the worn skin: its item value becomes 2 and it
            // joins skinContainer after "0,".
            if (slot % 2 == 1)
            {
                int skin = PlayerPrefs.GetInt("SkinItemClickIXBEDOR");
                Assert.Equal(2, PlayerPrefs.GetInt("itemIndexIXBEDOR" + skin));
                Assert.Equal("0," + skin, PlayerPrefs.GetString("skinContainer"));
            }
            // The spin day is stored as the day of the month, and one stored credit remains.
            Assert.Equal(System.DateTime.Now.Day.ToString(), PlayerPrefs.GetString("dateLastdayIXBEDOR"));
            Assert.Equal(1, PlayerPrefs.GetInt("watchAwardNum"));

            // A second free click after the daily spin does not spin: after 1 s home is pressable
            // again, and only the video answer starts the paid spin.
            Host.Commands.Click("Sprite/RotaryTableUI/btn_FreeGetGift");
            Engine.Seconds(1f);
            Assert.True(Ui("Sprite/RotaryTableUI/btnhome").touchable);
            Host.Commands.Sdk("rotary_mfzs_video_success");
            Engine.Seconds(5f);
            Assert.Equal(4, PlayerPrefs.GetInt("videoNumIXBEDOR"));
            Assert.Equal(2, PlayerPrefs.GetInt("watchAwardNum"));
        });

        [Fact]
        public void A_skin_is_bought_with_diamonds_when_they_suffice_and_the_worn_skin_comes_with_the_next_level_load() => Sandbox.Run(() =>
        {
            Enter(0);
            PlayerPrefs.SetInt("DiamondNumIXBEDOR", 250);
            Host.Commands.Click("Sprite/MainUI/btn_skinInMain");
            // Skin 3 costs more than 250, so the not-enough page (2) shows; skin 2 shows its price
            // page (1) with 200.
            Host.Commands.Click("Sprite/SkinUI/list/tb_3");
            Assert.Equal(2, Page("Sprite/SkinUI"));
            Host.Commands.Click("Sprite/SkinUI/NotEnoughTip/btn_close");
            Host.Commands.Click("Sprite/SkinUI/list/tb_2");
            Assert.Equal(1, Page("Sprite/SkinUI"));
            Assert.Equal("200", Text("Sprite/SkinUI/skinTipUI/tex_diamondNum"));
            Host.Commands.Click("Sprite/SkinUI/skinTipUI/btn_unLock");
            // 250 − 200 leaves 50; a bought skin is stored as 1, unlike the 2 of a lent one, and
            // becomes the worn skin.
            Assert.Equal(50, PlayerPrefs.GetInt("DiamondNumIXBEDOR"));
            Assert.Equal(1, PlayerPrefs.GetInt("itemIndexIXBEDOR2"));
            Assert.Equal(2, PlayerPrefs.GetInt("SkinItemClickIXBEDOR"));
            Assert.True(Ui("Sprite/SkinUI/list/tb_2/tex_hadIt").visible);

            Host.Commands.Click("Sprite/SkinUI/list/tb_0");
            Assert.Equal(0, PlayerPrefs.GetInt("SkinItemClickIXBEDOR"));
            Host.Commands.Click("Sprite/SkinUI/list/tb_2");
            // Choosing an owned skin again costs nothing.
            Assert.Equal(50, PlayerPrefs.GetInt("DiamondNumIXBEDOR"));
            Host.Commands.Click("Sprite/SkinUI/btn_home");
            Engine.Seconds(0.5f);
            // The worn skin's tail prefab is attached to the ball when the level scene loads on
            // the way home.
            Assert.NotNull(GameObject.Find("Ball/tail2(Clone)"));
        });

        [Fact]
        public void A_new_day_takes_back_the_skins_the_wheel_lent_and_the_worn_one() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            PlayerPrefs.SetInt("itemIndexIXBEDOR1", 1);
            PlayerPrefs.SetInt("itemIndexIXBEDOR4", 2);
            PlayerPrefs.SetInt("SkinItemClickIXBEDOR", 4);
            // No day of the month is 32, so the stored day never matches today and the new-day
            // path runs.
            PlayerPrefs.SetString("dateLastdayIXBEDOR", "32");
            Host.Commands.Game("9");
            Engine.Seconds(1.4f);
            // Only the lent skin (value 2) is taken back; the bought one (value 1) is kept, and
            // because the lent skin was worn, the worn skin falls back to 0.
            Assert.Equal(0, PlayerPrefs.GetInt("itemIndexIXBEDOR4"));
            Assert.Equal(1, PlayerPrefs.GetInt("itemIndexIXBEDOR1"));
            Assert.Equal(0, PlayerPrefs.GetInt("SkinItemClickIXBEDOR"));
        });
    }
}
