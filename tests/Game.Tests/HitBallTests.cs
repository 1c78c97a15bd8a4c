/*
 * Drives HitBall through the host. Each test boots the player, enters the game with Enter, then
 * feeds taps, UI clicks and ad SDK events, each followed by engine frames so the game can react
 * before the asserts run. Shared helpers turn a world position into a screen tap, report whether a
 * ButtonCanvas child is active, and report whether the background music is playing. The tests
 * depend on the level's layout: five balls, glass at set distances from the TNT, and panels under
 * ButtonCanvas/HUD.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // HitBall as the hub enters it (the host's "game 5": goHitBall, which also joins AdEvent_HitBall), played by taps and the ad SDK's answers.
    public class HitBallTests
    {
        /// <summary>
        /// Every later GameObject lookup assumes MainScene, so a failed load stops the test here
        /// and not at some unrelated null lookup.
        /// </summary>
        static void Enter()
        {
            Commands.Game("5");
            // Two frames give the scene switch that game "5" starts time to complete before the
            // active scene is checked.
            Engine.Frames(2);
            Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Returns the scene's cannon so callers can read its ball count and start flag after the
        /// menu closes.
        /// </summary>
        static CannonController Play()
        {
            Click("ButtonCanvas/MenuPanel/Play");
            return Object.FindObjectOfType<CannonController>();
        }

        // A tap on the screen point of a world position, then the frames of the ball's flight.
        static void Shoot(Vector3 at, int frames = 30)
        {
            // The z of the screen point is dropped, because the queued input state takes only x
            // and y.
            Vector3 p = Camera.main.WorldToScreenPoint(at);
            Input.Enqueue(new Input.State { finger = new Vector2(p.x, p.y) });
            // The default of 30 frames is the flight the glass tests wait for. ShootAllAway passes
            // 2 so it can fire quickly.
            Engine.Frames(frames);
        }

        // The host's "click" and "sdk" commands: the tap or the SDK's answer, then a frame.
        static void Click(string path)
        {
            Commands.Click(path);
            // One frame after the command lets handlers that run on the next update take effect
            // before the caller asserts.
            Engine.Frame();
        }

        static void Sdk(string evt)
        {
            Commands.Sdk(evt);
            Engine.Frame();
        }

        /// <summary>
        /// Reads activeSelf, not activeInHierarchy, so a child counts as shown even under a hidden
        /// parent. A wrong path makes Transform.Find return null and fails with a
        /// NullReferenceException rather than returning false.
        /// </summary>
        static bool Active(string path) => GameObject.Find("ButtonCanvas").transform.Find(path).gameObject.activeSelf;
        static bool MusicPlays => Object.FindObjectOfType<BGMusic>().GetComponent<AudioSource>().isPlaying;

        // Every ball into empty space, then the time until the last one is gone.
        static void ShootAllAway(CannonController cannon)
        {
            while (cannon.balls > 0) Shoot(new Vector3(3, -6, 0), 2);
            // With five balls the loop fires five shots two frames apart. The 3.5 s wait matches
            // the first test, where every ball is gone after that time, so the out-of-balls
            // handling has run before the caller goes on.
            Engine.Seconds(3.5f);
        }

        [Fact]
        public void A_tap_fires_a_ball_that_breaks_glass_into_shrinking_pieces() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            // The cannon exists before Play, so this one reference stays valid after the menu
            // closes.
            var cannon = Object.FindObjectOfType<CannonController>();
            Shoot(new Vector3(0, 1, 0));
            Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));    // the menu is up: no shot

            Play();
            Assert.Equal(5, cannon.balls);                              // the level's NoOfBalls
            Shoot(new Vector3(0, 1, 0));
            Assert.Equal(4, cannon.balls);
            Assert.Equal("4", cannon.ballsText.text);
            Assert.Null(GameObject.Find("Glass0"));
            var pieces = Object.FindObjectsOfType<GlassPieceShrink>();
            // Breaking Glass0 leaves ten GlassPieceShrink objects. The count ties the test to that
            // glass's piece set.
            Assert.Equal(10, pieces.Length);
            Assert.True(pieces[0].transform.localScale.x < 1f);         // half the glass (2), shrinking
            Engine.Seconds(3.5f);
            // FindObjectsOfType skips inactive objects, so this holds whether the pieces were
            // destroyed or disabled.
            Assert.Empty(Object.FindObjectsOfType<GlassPieceShrink>());
            Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));
        });

        [Fact]
        public void A_ball_on_TNT_breaks_the_glass_within_ten_and_breaking_all_glass_wins() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            var cannon = Play();
            // A shot at (0,4,0) hits the TNT. The asserts below trace a blast radius of ten:
            // Glass0 at 3 and Glass1 at 2.5 break, Glass2 at 13 does not.
            Shoot(new Vector3(0, 4, 0));
            Assert.Null(GameObject.Find("TNT"));
            Assert.Null(GameObject.Find("Glass0"));                     // 3 away
            Assert.Null(GameObject.Find("Glass1"));                     // 2.5 away
            Assert.NotNull(GameObject.Find("Glass2"));                  // 13 away
            Assert.NotNull(GameObject.Find("TNTctrl"));                 // no rigidbody: not blasted
            Assert.False(Active("WinPanel"));

            // Sixty frames cover the longer flight to z 12. Once the last glass is broken, the win
            // panel opens and start turns false.
            Shoot(new Vector3(-3, 2, 12), 60);                        // aimed over it: the ball falls
            Assert.Null(GameObject.Find("Glass2"));
            Assert.True(Active("WinPanel"));
            Assert.False(cannon.start);
            Assert.NotNull(Commands.FindUi("Sprite/PpdfkYuan/n0"));     // the native ad's frame
        });

        [Fact]
        public void The_extra_balls_video_adds_ten_and_the_cannon_goes_on() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            var cannon = Play();
            // The extra-balls video being ready opens propPanel before any shot and holds the
            // cannon.
            Sdk("dj_mfzs_ready_success");
            Assert.True(Active("HUD/propPanel"));
            Assert.False(cannon.start);                                 // held while the panel is up
            Click("ButtonCanvas/HUD/propPanel/videoBtn");
            // The music stops while the video runs. On success it plays again and ten balls are
            // added: 5 + 10 = 15.
            Assert.False(MusicPlays);
            Sdk("dj_mfzs_video_success");
            Assert.Equal(15, cannon.balls);
            Assert.True(cannon.start);
            Assert.True(MusicPlays);
            Assert.False(Active("HUD/propPanel"));
        });

        [Fact]
        public void Skipping_or_a_failed_extra_balls_video_adds_none() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            var cannon = Play();
            Sdk("dj_mfzs_ready_success");
            Click("ButtonCanvas/HUD/propPanel/skipBtn");
            // A skip closes the panel and resumes with the level's five balls only.
            Assert.Equal((5, true, false), (cannon.balls, cannon.start, Active("HUD/propPanel")));

            Sdk("dj_mfzs_ready_success");
            Click("ButtonCanvas/HUD/propPanel/videoBtn");
            Sdk("dj_mfzs_video_fail");
            // A failed video ends like a skip, and the music muted for it plays again.
            Assert.Equal((5, true, false, true), (cannon.balls, cannon.start, Active("HUD/propPanel"), MusicPlays));

            Sdk("dj_mfzs_ready_fail");                         // no video: no panel
            Assert.Equal((true, false), (cannon.start, Active("HUD/propPanel")));
        });

        [Fact]
        public void Out_of_balls_the_revive_video_refills_them_and_without_one_the_level_is_lost() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            var cannon = Play();
            // Once the last ball is gone the cannon stops and waits for the SDK's revive answer.
            ShootAllAway(cannon);
            Assert.False(cannon.start);
            Sdk("level_fail_mfzs_ready_success");
            Assert.True(Active("HUD/TimerPanel"));
            Click("ButtonCanvas/HUD/TimerPanel/ReviveBtn");
            Sdk("level_fail_mfzs_video_success");
            // A revive refills to the level's count of 5, not 5 plus leftovers, and restarts the
            // cannon.
            Assert.Equal((5, true, false), (cannon.balls, cannon.start, Active("HUD/TimerPanel")));

            ShootAllAway(cannon);
            Sdk("level_fail_mfzs_ready_success");
            Click("ButtonCanvas/HUD/TimerPanel/ReviveBtn");
            Sdk("level_fail_mfzs_video_fail");
            // A failed revive video closes TimerPanel and opens LosePanel with zero balls.
            Assert.Equal((false, true, 0), (Active("HUD/TimerPanel"), Active("LosePanel"), cannon.balls));
            Assert.NotNull(Commands.FindUi("Sprite/PpdfkYuan/n0"));

            Click("ButtonCanvas/LosePanel/btnRetry");
            // The extra frame lets the reload finish. The old cannon reference belongs to the
            // replaced scene, so a fresh one is looked up.
            Engine.Frame();
            Assert.Null(Commands.FindUi("Sprite/PpdfkYuan"));
            Assert.Equal(5, Object.FindObjectOfType<CannonController>().balls);
        });

        [Fact]
        public void Out_of_balls_with_no_revive_video_or_a_skip_the_level_is_lost() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            var cannon = Play();
            ShootAllAway(cannon);
            // With no revive video ready, LosePanel opens at once and TimerPanel never shows.
            Sdk("level_fail_mfzs_ready_fail");
            Assert.Equal((false, true), (Active("HUD/TimerPanel"), Active("LosePanel")));

            Click("ButtonCanvas/LosePanel/btnRetry");
            // Retry builds a new cannon, so the reference is replaced before shooting again.
            cannon = Play();
            ShootAllAway(cannon);
            Sdk("level_fail_mfzs_ready_success");
            // Passbtn declines an offered revive and ends the level the same way as an unready
            // video.
            Click("ButtonCanvas/HUD/TimerPanel/Passbtn");
            Assert.Equal((false, true), (Active("HUD/TimerPanel"), Active("LosePanel")));
        });

        [Fact]
        public void A_skin_unlocked_by_video_is_owned_and_new_and_using_it_dresses_the_balls() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            Click("ButtonCanvas/MenuPanel/skinBtn");
            var item2 = GameObject.Find("item2").transform;
            // Skin 2 starts locked behind its mask, and item1's tip marks it as new.
            Assert.True(item2.Find("mask").gameObject.activeSelf);
            Assert.True(GameObject.Find("item1").transform.Find("tip").gameObject.activeSelf);
            Click("item2");
            // A locked skin offers the video button, not Use.
            Assert.Equal((true, false), (Active("skinPanel/bg/btnVideo"), Active("skinPanel/bg/btnUse")));
            Click("ButtonCanvas/skinPanel/bg/btnVideo");
            Assert.False(MusicPlays);
            Sdk("skin_video_success");
            Assert.True(MusicPlays);
            // Ownership and newness are stored per skin index as the strings "true" and "false"
            // under ItemIsHave and ItemIsNew.
            Assert.Equal(("true", "true"), (PlayerPrefs.GetString("ItemIsHave2"), PlayerPrefs.GetString("ItemIsNew2")));
            Assert.Equal((false, true), (item2.Find("mask").gameObject.activeSelf, item2.Find("tip").gameObject.activeSelf));

            Click("ButtonCanvas/skinPanel/bg/btnUse");
            // Using a skin stores its index in CurUseSkinIndex, clears its new flag and closes
            // skinPanel.
            Assert.Equal((2, "false"), (PlayerPrefs.GetInt("CurUseSkinIndex"), PlayerPrefs.GetString("ItemIsNew2")));
            Assert.False(Active("skinPanel"));
            Play();
            Shoot(new Vector3(3, -6, 0), 2);
            // A single two-frame shot leaves exactly one Ball to find, and its material name
            // follows the chosen skin index.
            Assert.Equal("ball2", GameObject.FindGameObjectWithTag("Ball").GetComponent<Renderer>().material.name);
        });

        [Fact]
        public void A_failed_skin_video_grants_nothing_and_closes_the_panel() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            Click("ButtonCanvas/MenuPanel/skinBtn");
            Click("item2");
            Click("ButtonCanvas/skinPanel/bg/btnVideo");
            Sdk("skin_video_fail");
            // PlayerPrefs.GetString returns an empty string for a key never set, so "" means skin
            // 2 was not granted.
            Assert.Equal(("", false, true), (PlayerPrefs.GetString("ItemIsHave2"), Active("skinPanel"), MusicPlays));
        });

        [Fact]
        public void The_two_first_skins_are_given_once_and_the_skin_in_use_survives_a_new_level() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            // On first entry skins 0 and 1 are owned, and only skin 1 is flagged new.
            Assert.Equal(("true", "false", "true", "true"), (PlayerPrefs.GetString("ItemIsHave0"), PlayerPrefs.GetString("ItemIsNew0"),
                PlayerPrefs.GetString("ItemIsHave1"), PlayerPrefs.GetString("ItemIsNew1")));
            Click("ButtonCanvas/MenuPanel/skinBtn");
            Click("item1");
            // Choosing item1 moves the select marker off item0 and offers Use, since it is already
            // owned.
            Assert.Equal((false, true), (GameObject.Find("item0").transform.Find("select").gameObject.activeSelf, Active("skinPanel/bg/btnUse")));
            Click("ButtonCanvas/skinPanel/bg/btnUse");

            Click("ButtonCanvas/MenuPanel/Play");
            Sdk("dj_mfzs_ready_success");
            // PropManager's skin image on the extra-balls panel follows the skin in use.
            Assert.Equal("skin1", Object.FindObjectOfType<PropManager>().skin.sprite.name);
            Click("ButtonCanvas/HUD/propPanel/skipBtn");
            ShootAllAway(Object.FindObjectOfType<CannonController>());
            Sdk("level_fail_mfzs_ready_fail");
            Click("ButtonCanvas/LosePanel/btnRetry");
            Engine.Frame();
            Assert.Equal("false", PlayerPrefs.GetString("ItemIsNew1"));  // not flagged new again
            // A fresh cannon after Retry still takes ball1, which shows the choice is read from
            // storage and not kept in the old scene.
            Assert.Equal("ball1", Object.FindObjectOfType<CannonController>().ballSkin.name);
        });

        [Fact]
        public void In_English_the_menu_and_HUD_take_the_EN_images_and_texts() => Sandbox.Run(() =>
        {
            Player.Boot();
            // Setting the language to English before Enter lets the scene's setup pick the English
            // images and texts.
            SetLanguage.Instance.Language = true;
            Enter();
            var canvas = GameObject.Find("ButtonCanvas").transform;
            Assert.Equal("logo", canvas.Find("MenuPanel/Title").GetComponent<Image>().sprite.name);
            Assert.Equal("wz_gxhdkjdj", canvas.Find("HUD/propPanel/Image").GetComponent<Image>().sprite.name);
            Assert.Equal("wz_fhzy", canvas.Find("LosePanel/homeBtn123").GetComponent<Image>().sprite.name);
            Assert.Equal("Start +10 balls", canvas.Find("HUD/propPanel/skinRoot/Text").GetComponent<Text>().text);
            // Lang.S maps a table key to its text in the current language.
            Assert.Equal("Kills", Lang.S("JS"));
        });

        [Fact]
        public void In_Chinese_nothing_is_swapped_and_Lang_reads_CN() => Sandbox.Run(() =>
        {
            Player.Boot();
            Enter();
            var canvas = GameObject.Find("ButtonCanvas").transform;
            // In Chinese the Title keeps no sprite and the label stays empty: only the English
            // setting swaps them.
            Assert.Null(canvas.Find("MenuPanel/Title").GetComponent<Image>().sprite);
            Assert.Equal("", canvas.Find("HUD/propPanel/skinRoot/Text").GetComponent<Text>().text);
            // Keys are joined with a literal "+10" to build the line the English label carries in
            // one piece.
            Assert.Equal("游戏开局+10球", Lang.S("YXKJ") + "+10" + Lang.S("Q"));
            Assert.Equal("NOKEY", Lang.S("NOKEY"));                     // a key the table lacks reads as itself
        });

        [Fact]
        public void The_exit_dialog_exit_button_during_play_goes_back_to_the_hub_each_time() => Sandbox.Run(() =>
        {
            Player.Boot();
            // Writing to TextWriter.Null lets text commands run with no output.
            var commands = new Commands(System.IO.TextWriter.Null);
            // A second visit checks that re-entering after an exit still works.
            for (int visit = 0; visit < 2; visit++)
            {
                Enter();
                Play();
                commands.Run("key Escape");
                commands.Run("click ExitUI2/exitBtn");
                Engine.Frames(3);
                Assert.Equal(Player.FirstScene, UnityEngine.SceneManagement.SceneManager.GetActiveScene().path);
                // A time scale of 1 shows the pause the exit dialog set was undone before the
                // scene changed.
                Assert.Equal(1f, Time.timeScale);
            }
        });
    }
}
