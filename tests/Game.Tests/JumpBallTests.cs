/*
 * Plays JumpBall from the hub. Enter marks the platform so the mouse path runs, boots, and opens
 * game "3". Drag sends a host drag to turn the tower, and Click and Sdk each give two frames
 * afterwards. The game shows and hides its layers by CanvasGroup alpha, which Alpha reads. Tests
 * preset or read PlayerPrefs keys the game uses, such as GameLevel, guanqia, ReviveCount and
 * HightestScore, and rely on level 1's ring layout for their scores.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // JumpBall as the hub opens it. Level 1 is a safe ring (gaps at the back and on the left, a star over the
    // right side), six rings (gap at the back, danger on the left) and the victory ring; the egg falls in
    // front. A drag turns the tower through the code's mouse path, which runs in the Windows editor (the
    // setting GAME_PLATFORM): 180 px to the left is a half turn that lines up the gaps, 90 px to the right
    // drops the egg on a danger block, 90 px to the left brings the star to it.
    public class JumpBallTests
    {
        // The hub's own entry (the host's "game 3"): goJumpBall.
        static void Enter()
        {
            System.Environment.SetEnvironmentVariable("GAME_PLATFORM", "WindowsEditor");   // Sandbox.Run clears it
            Host.Player.Boot();
            Host.Commands.Game("3");
            // Two frames let the load of game "3" settle before tests look up its objects.
            Engine.Frames(2);
        }

        /// <summary>
        /// Drags along y 500 from x 320 to 320 + dx, so a negative dx drags left.
        /// </summary>
        static void Drag(int dx) => new Host.Commands(TextWriter.Null).Run($"drag 320 500 {320 + dx} 500");
        static void Click(string path) { Host.Commands.Click(path); Engine.Frames(2); }
        static void Sdk(string evt) { Host.Commands.Sdk(evt); Engine.Frames(2); }
        /// <summary>
        /// A missing object or CanvasGroup fails with a NullReferenceException, not an alpha of
        /// zero.
        /// </summary>
        static float Alpha(string name) => GameObject.Find(name).GetComponent<CanvasGroup>().alpha;

        static void StartLevel()
        {
            Enter();
            Click("Canvas/StartCanvas/StartBtnLevel");
        }

        [Fact]
        public void Start_menu_saves_music_and_sound_opens_the_skins_and_goes_back_to_the_hub() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("SoundStatus", 1);
            Enter();
            var sources = GameObject.Find("AudioManger").GetComponents<AudioSource>();
            // A stored status of 1 mutes its sources. With SoundStatus 1 only the third is muted,
            // and after toggling both, MusicStatus 1 mutes the first two.
            Assert.Equal(new[] { false, false, true }, sources.Select(s => s.mute));
            Assert.Equal(1f, Alpha("StartCanvas"));
            // The game counts the start menu as game over, which holds the egg until a start
            // button is pressed.
            Assert.True(GameData.Instance.m_isGameOver);

            Click("Canvas/StartCanvas/setBg/soundBtn");
            Click("Canvas/StartCanvas/setBg/musicBtn");
            Assert.Equal((1, 0), (PlayerPrefs.GetInt("MusicStatus"), PlayerPrefs.GetInt("SoundStatus")));
            Assert.Equal(new[] { true, true, false }, sources.Select(s => s.mute));

            Click("Canvas/StartCanvas/SkinBtn");
            Assert.Equal(1f, Alpha("SkinLayer"));

            Click("Canvas/StartCanvas/BackBtn");
            Assert.Equal("AllGaneMainScene", SceneManager.GetActiveScene().name);
            Assert.Null(GameObject.Find("AudioManger"));
            // Back loads AllGaneMainScene, drops AudioManger and sets the flag to show the start
            // layer next time.
            Assert.True(GameData.Instance.m_isShowStartLayer);
        });

        [Fact]
        public void Level_mode_scores_rings_by_break_force_wins_on_the_victory_ring_and_stops_at_the_last_level() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("guanqia", 50);   // today's level red packets are used up
            StartLevel();
            Assert.False(GameData.Instance.m_isGameOver);
            Assert.Equal(0f, Alpha("StartCanvas"));
            Engine.Frames(120);   // the egg bounces on the safe ring
            Assert.InRange(GameObject.Find("Egg").transform.position.y, 27f, 29f);
            Assert.Equal(0, GameControll.Instance.m_score);

            Drag(-180);
            // The first drag also finishes the novice guide and hides it.
            Assert.Equal(1, PlayerPrefs.GetInt("IsNoviceGuide"));
            Assert.False(GameControll.Instance.m_noviceGuide.activeSelf);
            Engine.Frames(300);
            // Points rise by one per ring to a cap of four: 1+2+3+4+4+4+4+4 = 26, the same value
            // saved as HightestScore.
            Assert.Equal(1 + 2 + 3 + 4 + 4 + 4 + 4 + 4, GameControll.Instance.m_score);
            Assert.Equal(1f, Alpha("VictoryPanel"));
            Assert.Equal((2, 26, 1), (PlayerPrefs.GetInt("GameLevel"), PlayerPrefs.GetInt("HightestScore"), PlayerPrefs.GetInt("GameCount")));

            Click("Canvas/VictoryPanel/nextBtn");
            // Next starts level 2 at once with the start canvas hidden.
            Assert.Equal((2, 0f, false), (GameControll.Instance.m_level, Alpha("StartCanvas"), GameData.Instance.m_isGameOver));
            Drag(-180);
            Engine.Frames(300);
            Assert.Equal(2, PlayerPrefs.GetInt("GameLevel"));   // level 2 is the last
            Click("Canvas/VictoryPanel/nextBtn");
            // Past the last level, Next leaves m_level at 2.
            Assert.Equal(2, GameControll.Instance.m_level);
        });

        [Fact]
        public void The_victory_ring_under_the_daily_red_packet_count_pauses_for_the_reward_instead() => Sandbox.Run(() =>
        {
            StartLevel();
            Drag(-180);
            Engine.Frames(300);
            // Without guanqia preset, the victory ring pauses time and sets AdState 1, leaving
            // GameLevel at its default and the victory panel hidden.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(1, MainManager.Instance.AdState);
            Assert.Equal(1, PlayerPrefs.GetInt("GameLevel", 1));
            Assert.Equal(0f, Alpha("VictoryPanel"));
        });

        [Fact]
        public void A_star_lets_the_egg_smash_through_rings_without_building_force() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("guanqia", 50);
            StartLevel();
            Drag(-90);
            Engine.Frames(300);
            Assert.Equal(8, GameControll.Instance.m_score);   // +1 a ring, the victory ring too
            // The star is counted under GetSatrCount, and the level still advances.
            Assert.Equal((1, 2), (PlayerPrefs.GetInt("GetSatrCount"), PlayerPrefs.GetInt("GameLevel")));
        });

        [Fact]
        public void A_danger_block_ends_the_run_and_the_revive_video_lets_the_egg_go_on_once() => Sandbox.Run(() =>
        {
            StartLevel();
            Drag(90);
            Engine.Frames(120);
            var egg = GameObject.Find("Egg").transform;
            float y = egg.position.y;
            Assert.True(GameData.Instance.m_isGameOver);
            // One ring passed before the danger block gives a score of 1 and MaxStage 1.
            Assert.Equal((1, 1), (GameControll.Instance.m_score, PlayerPrefs.GetInt("MaxStage")));
            Assert.Equal(0f, Alpha("RevivePanel"));
            // The panel's CanvasGroup keeps taps off its buttons while it is hidden.
            var refused = Assert.Throws<System.InvalidOperationException>(() => Click("Canvas/RevivePanel/freeReviveBtn"));
            Assert.Equal("Canvas/RevivePanel/freeReviveBtn is under RevivePanel, whose CanvasGroup does not block raycasts", refused.Message);
            // The revive count stays 0 while the panel is hidden.
            Assert.Equal(0, PlayerPrefs.GetInt("ReviveCount"));

            Sdk("level_fail_mfzs_ready_success");
            Assert.Equal(1f, Alpha("RevivePanel"));
            Engine.Frames(65);
            // Sixty-five frames after the panel opens, the countdown text reads 8. The other test
            // waits 11 s to run it out.
            Assert.Equal("8", GameObject.Find("timer").GetComponent<Text>().text);
            Click("Canvas/RevivePanel/freeReviveBtn");
            // The revive is counted at the tap, before the video's answer.
            Assert.Equal(1, PlayerPrefs.GetInt("ReviveCount"));
            Sdk("level_fail_mfzs_video_success");
            Assert.Equal(0f, Alpha("RevivePanel"));
            Assert.False(GameData.Instance.m_isGameOver);

            Engine.Frames(120);   // through the ring that stopped it, onto the next danger block
            Assert.True(egg.position.y < y - 3);
            Assert.True(GameData.Instance.m_isGameOver);
            Assert.Equal(2, GameControll.Instance.m_score);
            Sdk("level_fail_mfzs_ready_success");   // the one revive is used: straight to the settle layer
            Assert.Equal((0f, 1f), (Alpha("RevivePanel"), Alpha("SettlePanel")));
            // GameCount is raised once, when the settle layer opens.
            Assert.Equal(1, PlayerPrefs.GetInt("GameCount"));
        });

        [Fact]
        public void Without_a_ready_ad_a_failed_video_or_when_the_countdown_ends_the_settle_layer_opens() => Sandbox.Run(() =>
        {
            StartLevel();
            Drag(90);
            Engine.Frames(120);
            Sdk("level_fail_mfzs_ready_fail");
            Assert.Equal(1f, Alpha("SettlePanel"));
            // One of 8 rings is 12.5%, shown as 12.
            Assert.Equal("完成：12%", SettleLayer.Instance.m_degreeTxt.text);   // 1 of 8 rings

            Click("Canvas/SettlePanel/againBtn");
            // Again restarts the level directly, with the start menu hidden.
            Assert.Equal((0f, 0f, false), (Alpha("StartCanvas"), Alpha("SettlePanel"), GameData.Instance.m_isGameOver));
            Drag(90);
            Engine.Frames(120);
            Sdk("level_fail_mfzs_ready_success");
            Click("Canvas/RevivePanel/freeReviveBtn");
            Sdk("level_fail_mfzs_video_fail");
            // A failed revive video goes to the settle layer the same way as an unready one.
            Assert.Equal((0f, 1f), (Alpha("RevivePanel"), Alpha("SettlePanel")));

            Click("Canvas/SettlePanel/againBtn");
            Drag(90);
            Engine.Frames(120);
            Sdk("level_fail_mfzs_ready_success");
            Engine.Seconds(11);
            // Eleven seconds let the countdown end with no tap, which also opens the settle layer.
            Assert.Equal((0f, 1f), (Alpha("RevivePanel"), Alpha("SettlePanel")));

            Click("Canvas/SettlePanel/homeBtn");
            Assert.Equal((1f, true), (Alpha("StartCanvas"), GameData.Instance.m_isGameOver));
        });

        [Fact]
        public void Endless_mode_spawns_rings_by_the_score_weights_and_keeps_the_best_score() => Sandbox.Run(() =>
        {
            Enter();
            // A fixed seed makes the endless ring choices repeatable, so the asserted ring names
            // hold.
            Random.InitState(1);
            Click("Canvas/StartCanvas/StartBtnEndless");
            Assert.Equal("EndlessScene", SceneManager.GetActiveScene().name);
            // Collects the distinct ring prefab names under the cylinder with the given tag.
            string Rings(string cylinder) => string.Join(",", GameObject.FindWithTag(cylinder).GetComponentsInChildren<Transform>()
                .Where(t => t.name.StartsWith("ring")).Select(t => t.name).Distinct());
            Assert.Equal("ring(Clone)", Rings("Cylinder0"));   // up to 20 points only the first ring

            Drag(-180);
            Engine.Frames(300);
            Assert.Equal(22, EndlessGameCtrl.Instance.m_score);
            // The endless best is saved under its own key and also under HightestScore.
            Assert.Equal((22, 22), (PlayerPrefs.GetInt("HightestScoreEndless"), PlayerPrefs.GetInt("HightestScore")));
            Assert.Equal("ring(Clone)", Rings("Cylinder1"));   // refilled at 10 points

            Drag(-180);
            Engine.Frames(300);
            Assert.Equal("ring_gem(Clone)", Rings("Cylinder0"));   // refilled past 20 points
            // Starting gold is 50, so 51 is one gem collected.
            Assert.Equal(51, GoldManager.Instance.GetGold());   // the gem on the ring it landed on
        });

        [Fact]
        public void Endless_mode_revives_once_and_settles_again_or_home() => Sandbox.Run(() =>
        {
            Enter();
            Click("Canvas/StartCanvas/StartBtnEndless");
            Drag(90);
            Engine.Frames(120);
            Assert.True(GameData.Instance.m_isGameOver);
            Sdk("level_fail_mfzs_ready_success");
            Assert.Equal(1f, Alpha("RevivePanel"));
            Click("Canvas/RevivePanel/passBtn");
            Assert.Equal((0f, 1f), (Alpha("RevivePanel"), Alpha("SettlePanel")));
            // Passing on the revive shows the score of 1 as both current and best.
            Assert.Equal(("1", "1"), (EndlessSettleLayer.Instance.m_curText.text, EndlessSettleLayer.Instance.m_higText.text));

            Click("Canvas/SettlePanel/againBtn");
            // Again resets the endless score to 0 and restarts play.
            Assert.Equal((0, false), (EndlessGameCtrl.Instance.m_score, GameData.Instance.m_isGameOver));
            Drag(90);
            Engine.Frames(120);
            Sdk("level_fail_mfzs_ready_success");
            Click("Canvas/RevivePanel/freeReviveBtn");
            Sdk("level_fail_mfzs_video_success");
            Engine.Frames(120);
            // After the revive the egg passes one more ring, for a score of 2.
            Assert.Equal(2, EndlessGameCtrl.Instance.m_score);
            Sdk("level_fail_mfzs_ready_success");
            // The second readiness answer opens the settle layer, since the one revive is spent.
            Assert.Equal(1f, Alpha("SettlePanel"));

            Click("Canvas/SettlePanel/homeBtn");
            // Home in endless mode goes back to MainScene with its start canvas shown.
            Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Alpha("StartCanvas"));
        });

        [Fact]
        public void Skins_show_their_tabs_and_progress_unlock_by_play_or_gold_and_are_equipped() => Sandbox.Run(() =>
        {
            PlayerPrefs.SetInt("GameLevel", 2);   // level 1 passed: skin 1 unlocks
            Enter();
            // The mark on SkinBtn shows a skin is newly unlocked.
            Assert.True(GameObject.Find("Canvas/StartCanvas/SkinBtn/mark") != null);
            Click("Canvas/StartCanvas/SkinBtn");
            const string skins = "Canvas/StartCanvas/SkinLayer/", unlock = skins + "UnlockLayer/";
            Click(skins + "achievementToggle");
            Assert.Equal((false, true), (GameObject.Find(skins + "SkinScrollView/levelContent") != null, GameObject.Find(skins + "SkinScrollView/achievementContent") != null));
            Click(skins + "SkinScrollView/achievementContent/skinImg2/item");
            Assert.Equal("0/3", GameObject.Find(unlock + "task").GetComponent<Text>().text);
            // With 0 of 3 done, skin 2 offers only Play: no Use, no Buy.
            Assert.Equal((false, false, true), (GameObject.Find(unlock + "useBtn") != null, GameObject.Find(unlock + "buyBtn") != null, GameObject.Find(unlock + "playBtn") != null));
            Click(unlock + "closeBtn");

            Click(skins + "otherToggle");
            Click(skins + "SkinScrollView/otherContent/skinImg3/item");
            Assert.Equal("100", GameObject.Find(unlock + "buyBtn/sprite/price").GetComponent<Text>().text);
            // Each video adds 20 gold: 50 becomes 70, then 90, then 110, over three loops.
            for (int gold = 70; gold <= 110; gold += 20)
            {
                Click(unlock + "buyBtn");   // 50 gold to start with: not enough
                Sdk("home_mfzs_ready_success");
                Click(unlock + "PopLayer/videoBtn");
                Sdk("home_mfzs_video_success");
                Assert.Equal(gold, GoldManager.Instance.GetGold());
            }
            Click(unlock + "buyBtn");
            // Buying costs the 100 shown: 110 - 100 = 10. The unlock is stored as "open".
            Assert.Equal((10, "open"), (GoldManager.Instance.GetGold(), PlayerPrefs.GetString("UnlockStatus3")));
            Click(unlock + "useBtn");
            // Use stores CurSkinID, clears NewItem3 and spawns the skin3 clone.
            Assert.Equal((3, "false"), (PlayerPrefs.GetInt("CurSkinID"), PlayerPrefs.GetString("NewItem3")));
            Assert.NotNull(GameObject.Find("skin3(Clone)"));

            Click("Canvas/StartCanvas/SkinBtn");
            Click(skins + "passLevelToggle");
            Click(skins + "SkinScrollView/levelContent/skinImg1/item");
            // GameLevel 2 meets skin 1's single task, so Use is offered at once.
            Assert.Equal("1/1", GameObject.Find(unlock + "task").GetComponent<Text>().text);
            Click(unlock + "useBtn");
            // Using skin 1 clears the last new flag, so the mark on SkinBtn goes.
            Assert.Null(GameObject.Find("Canvas/StartCanvas/SkinBtn/mark"));   // no new skin left
            Assert.NotNull(GameObject.Find("skin1(Clone)"));
        });
    }
}
