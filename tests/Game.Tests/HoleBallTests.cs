/*
 * Drives HoleBall end to end through the host. Host.Player.Boot and Host.Commands.Game("8") enter
 * it, and Engine.Frame, Frames and Seconds advance time. Tap, Drag and Host.Commands.Sdk play the
 * parts of taps, finger drags and the ad SDK's answers. The first tests follow the startup tasks
 * (progress shared by weight, the save-version check, login online or offline) into the main menu.
 * The rest start from EnterGame and play, lose, revive, settle and move between screens. They
 * check scene objects by path, the view models, and the saves under Application.persistentDataPath
 * read back through SaveHelper and EncryptionService.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Gravity.ColorRoad;
using Gravity.DataBinding;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // HoleBall, entered through the hub's own entry (the host's "game 8"): the startup tasks
    // (save-version check, login, scene loading), then the game.
    public class HoleBallTests
    {
        // A view's end of a binding: records every value the source hands it.
        sealed class Recorder
        {
            public readonly List<object> Values = new List<object>();
            /// <summary>
            /// The getter always returns null; only the setter matters, so Values keeps every value
            /// in the order the binding pushed it.
            /// </summary>
            public object Value { get => null; set => Values.Add(value); }
        }

        static Recorder Bind(string path)
        {
            var recorder = new Recorder();
            // The binding targets the property named "Value", so each change at the source path
            // lands in Recorder.Value's setter.
            BindingManager.Instance.AddBinding(new Binding(path, recorder, "Value"));
            return recorder;
        }

        /// <summary>
        /// The active scene's path, used to tell when startup has moved on from the Start scene.
        /// </summary>
        static string ActiveScene => SceneManager.GetActiveScene().path;

        [Fact]
        public void Startup_runs_its_tasks_in_order_merges_their_shares_and_opens_the_next_scene() => Sandbox.Run(() =>
        {
            Host.Player.Boot();
            Host.Commands.Game("8");
            var progress = Bind("Startup.Progress");
            var button = Bind("Startup.ShowStartGameButton");
            var verify = Object.FindObjectOfType<VerifyGameDoc>();
            var login = Object.FindObjectOfType<GameLogin>();
            // The loop runs at most 30 frames and stops once the scene changes. Each frame, the
            // login must still be at 0 until the version check is done, which is how the test
            // proves the tasks run in order.
            for (int i = 0; i < 30 && ActiveScene == "Game/HoleBall/Scenes/Start"; i++)
            {
                UnityEngine.Engine.Frame();
                Assert.True(verify.IsDone || login.Progress == 0f);
            }
            // Weights 1, 1, 2: nothing when the source is added; the check's share 0.25; the login at
            // ConnectToServer (1/6 of its 0.25); its share added when the loading starts; the loading's 0.5
            // at its progress + 0.1; then 1, and the start button replaces the bar.
            Assert.Equal(new[] { 0f, 0.25f, 0.25f + 0.25f / 6, 0.5f, 0.7f, 0.85f, 1f }, progress.Values.ConvertAll(v => (float)v).ToArray(), new FloatEq());
            // The start button is reported hidden first and shown once progress reaches 1.
            Assert.Equal(new object[] { false, true }, button.Values);
            Assert.Equal("Game/HoleBall/Scenes/Login", ActiveScene);
            // After the scene change, no source named "Startup" is left in the binding manager.
            Assert.Null(BindingManager.Instance.GetSource("Startup"));
        });

        [Fact]
        public void StartupController_shares_by_weight_and_a_worker_without_a_task_keeps_its_share_until_the_end() => Sandbox.Run(() =>
        {
            // The controller and its configs are set up inside the same BuildDeferred callback,
            // before the test advances any frame.
            UnityEngine.Engine.BuildDeferred(() =>
            {
                var startup = new GameObject("Startup").AddComponent<StartupController>();
                // NoTask is a bare GameObject with no task component, while A and B each carry a
                // VerifyGameDoc.
                startup.configs = new[]
                {
                    new StartupController.TaskConfig { worker = new GameObject("A", typeof(VerifyGameDoc)), weight = 1 },
                    new StartupController.TaskConfig { worker = new GameObject("NoTask"), weight = 2 },
                    new StartupController.TaskConfig { worker = new GameObject("B", typeof(VerifyGameDoc)), weight = 1 },
                };
            });
            UnityEngine.Engine.Frame();
            var progress = Bind("Startup.Progress");
            // Three frames let both checks finish. Because B finishing empties the queue, B's own
            // 0.25 shows only inside the final jump to 1.
            UnityEngine.Engine.Frames(3);
            // Shares 0.25, 0.5, 0.25: after A the bar shows its share; the skipped worker's share shows only
            // in the jump to 1 when the queue is empty.
            Assert.Equal(new object[] { 0.25f, 1f }, progress.Values);
        });

        [Fact]
        public void A_later_save_version_stops_startup_at_its_message_box_a_missing_or_current_one_passes() => Sandbox.Run(() =>
        {
            // The version file that the startup check reads, loaded here as a Version.
            string path = Path.Combine(Application.persistentDataPath, "Version.json");
            Host.Player.Boot();
            Host.Commands.Game("8");
            UnityEngine.Engine.Frames(30);
            Assert.Equal("Game/HoleBall/Scenes/MainMenu", ActiveScene);
            // Offline play marks the saves with this version, and that version passes the next start.
            Assert.Equal("1.0.0", SaveHelper.Load<Version>(path, EncryptionService.Instance).saveVersion);
            // Loading Start again reruns the whole startup, now with a version file present that
            // matches, and it still reaches the main menu.
            SceneManager.LoadScene("Game/HoleBall/Scenes/Start");
            UnityEngine.Engine.Frames(30);
            Assert.Equal("Game/HoleBall/Scenes/MainMenu", ActiveScene);

            // A save version later than "1.0.0" is written, so the next start must stop at the
            // check.
            SaveHelper.Save(path, new Version { saveVersion = "1.0.1" }, EncryptionService.Instance);
            SceneManager.LoadScene("Game/HoleBall/Scenes/Start");
            // Sixty frames, twice what a passing start needed, and the scene is still Start.
            UnityEngine.Engine.Frames(60);
            Assert.Equal("Game/HoleBall/Scenes/Start", ActiveScene);
            // The login never began, since its progress is still 0.
            Assert.Equal(0f, Object.FindObjectOfType<GameLogin>().Progress);
            Assert.Equal("版本错误", GameObject.Find("UICanvas/MessageBoxYesNoPanel/Title").GetComponent<UnityEngine.UI.Text>().text);
            // The box offers only Yes, with no No button, and Yes asks the application to quit.
            Assert.Null(GameObject.Find("UICanvas/MessageBoxYesNoPanel/No"));
            Tap("UICanvas/MessageBoxYesNoPanel/Yes");
            Assert.True(UnityEngine.Engine.QuitRequested);
        });

        [Fact]
        public void Login_plays_offline_at_once_with_the_game_server_disabled_and_after_the_timeout_with_no_server_at_its_address()
        {
            Sandbox.Run(() =>
            {
                Host.Player.Boot();
                Host.Commands.Game("8");
                var login = Object.FindObjectOfType<GameLogin>();
                // Seven frames are enough for the login to finish offline, and DisableNetwork is
                // left on.
                UnityEngine.Engine.Frames(7);
                Assert.True(login.IsDone);
                Assert.True(ConnectionController.Instance.DisableNetwork);
            });
            Sandbox.Run(() =>
            {
                // Here the server is enabled but nothing listens at its port. The login is still
                // waiting after 4 seconds and gives up between 4 and 6 seconds, falling back to
                // offline play and then the main menu.
                var login = StartLoginWithNoServer();
                UnityEngine.Engine.Seconds(4);
                Assert.False(login.IsDone);
                UnityEngine.Engine.Seconds(2);
                Assert.True(login.IsDone);
                Assert.True(ConnectionController.Instance.DisableNetwork);
                UnityEngine.Engine.Frames(20);
                Assert.Equal("Game/HoleBall/Scenes/MainMenu", ActiveScene);
            });
            // The server's reply that the login succeeded (no server here, so its event is raised) ends the task online.
            Sandbox.Run(() =>
            {
                var login = StartLoginWithNoServer();
                UnityEngine.Engine.Seconds(1);
                // ReplyLoginEvent is a private field on ClientNetworkService. Its delegate is read
                // by reflection and called with Success, in place of the server's reply.
                var reply = (System.Action<LoginResult, LoginReplyMessage>)typeof(ClientNetworkService)
                    .GetField("ReplyLoginEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ClientNetworkService.Instance);
                reply(LoginResult.Success, null);
                Assert.True(login.IsDone);
                // An online success leaves the network enabled, unlike both offline cases above.
                Assert.False(ConnectionController.Instance.DisableNetwork);
            });
        }

        static GameLogin StartLoginWithNoServer()
        {
            // Port 0 lets the OS pick a free port. Stopping the listener at once leaves that port
            // with nothing listening on loopback.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Host.Player.Boot();
            Host.Commands.Game("8");
            typeof(MasterServer).GetField("currentConfig", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MasterServer.Instance,
                new MasterServer.Config { enableGameServer = true, gameServer = "127.0.0.1", gameServerPort = closedPort });
            return Object.FindObjectOfType<GameLogin>();
        }

        // From the hub through the startup into the game, with level 1 loaded behind the main menu.
        static InGameController EnterGame()
        {
            Host.Player.Boot();
            Host.Commands.Game("8");
            // Thirty frames cover the whole offline startup, as in the startup tests.
            UnityEngine.Engine.Frames(30);
            Assert.Equal("Game/HoleBall/Scenes/MainMenu", ActiveScene);
            return InGameController.Instance;
        }

        // A finger drawn across the screen: the stages tilt around the ball (right: the road's far end down).
        static void Drag(int fromX, int toX) => new Host.Commands(TextWriter.Null).Run("drag " + fromX + " 500 " + toX + " 500 20");

        static bool WaitFor(System.Func<bool> done, float seconds)
        {
            // The condition is checked before each of up to seconds × 60 frames, stopping early.
            // The final call decides, so a condition met on the last frame still counts; for
            // example, 8 seconds allows 480 frames.
            for (int i = 0; i < seconds * 60 && !done(); i++) UnityEngine.Engine.Frame();
            return done();
        }

        // A tap, then the frame it is in (as the host's "click").
        static void Tap(string path)
        {
            Host.Commands.Click(path);
            UnityEngine.Engine.Frame();
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so this also tells a hidden panel from a
        /// shown one.
        /// </summary>
        static bool Shown(string path) => GameObject.Find(path) != null;

        static string TextOf(string path) => GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;

        // Start, tilt the first stage to roll over its gold and fragment to its end, where the ball is carried
        // to the second; tilt that one to roll into the goal.
        static void PlayToGoal(InGameController game)
        {
            Tap("UICanvas/MainMenu/Start");
            // Sixty frames let the ball drop onto the road and reach BallState.Normal before the
            // first tilt.
            UnityEngine.Engine.Frames(60);
            Drag(100, 300);
            // Waits until the ball has been carried onto the second stage and rolls normally
            // there.
            Assert.True(WaitFor(() => game.ballMoveController.currentState == BallState.Normal && Shown("LevelHolder/Level1(Clone)/Stage1"), 8));
            UnityEngine.Engine.Seconds(1);
            Drag(100, 300);
            Assert.True(WaitFor(() => game.CurrentScreenState == ScreenState.Settlement, 8));
        }

        [Fact]
        public void Playing_the_ball_drops_onto_the_road_rolls_as_it_tilts_collects_and_the_camera_follows() => Sandbox.Run(() =>
        {
            var game = EnterGame();
            // Behind the main menu the time scale is 0, so the level stays frozen until Start.
            Assert.Equal(0f, Time.timeScale);
            Tap("UICanvas/MainMenu/Start");
            Assert.True(Shown("UICanvas/InGameMenu"));
            Assert.Equal(BallState.Initial, game.ballMoveController.currentState);
            UnityEngine.Engine.Frames(60);
            Assert.Equal(BallState.Normal, game.ballMoveController.currentState);
            // Positions are taken after the drop, so the z checks below measure only the rolling
            // the drag causes.
            Vector3 ball = game.PlayerTransform.position, camera = Camera.main.transform.position;
            Drag(100, 300);
            UnityEngine.Engine.Seconds(3);
            // Forward is +z: after 3 seconds of tilt the ball has moved more than 4 units and the
            // camera more than 3.
            Assert.True(game.PlayerTransform.position.z > ball.z + 4);
            Assert.True(Camera.main.transform.position.z > camera.z + 3);
            Assert.Equal(new[] { "Gold1" }, game.tempCollection.GoldNames);
            Assert.Equal(new[] { "Fragment1" }, game.tempCollection.FragmentNames);
            // The middle field must read 03 or 04, in line with the roughly one second of drop and
            // three of rolling.
            Assert.Matches("^00:0[3-4]:\\d\\d$", game.TimeCounter);
        });

        [Fact]
        public void Finishing_settles_time_and_gold_credits_records_and_unlocks_then_double_reward_and_next() => Sandbox.Run(() =>
        {
            var game = EnterGame();
            // The double-reward video is reported ready before play, so the settlement offers the
            // DoubleReward button.
            Host.Commands.Sdk("double_fail_mfzs_ready_success");
            PlayToGoal(game);
            var settlement = game.settleMentViewModel;
            // The settlement menu is absent right at the goal and present 1.5 seconds later.
            Assert.False(Shown("UICanvas/SettlementMenu"));
            UnityEngine.Engine.Seconds(1.5f);
            Assert.True(Shown("UICanvas/SettlementMenu"));
            Assert.True(settlement.WinOrLose);
            Assert.Equal(game.TimeCounter, settlement.TimeConsume);
            Assert.Equal(game.TimeCounter, TextOf("UICanvas/SettlementMenu/Time"));
            Assert.Equal("00:08:00", TextOf("UICanvas/SettlementMenu/LimitTime"));
            // First clear: the level's 100 gold and 40 for the gold picked up.
            Assert.Equal("140", TextOf("UICanvas/SettlementMenu/Gold"));
            Assert.Equal(140, PlayerCharacter.Instance.PlayerMsg.Gold);
            // Confirming the fragment keeps the gold credited once.
            Tap("TopUICanvas/GetFragmentMessageBox/Confirm");
            Assert.Equal(140, PlayerCharacter.Instance.PlayerMsg.Gold);
            // State.json keeps the level records. Level 1 gets this run's time; the current level
            // moves to 2 while the chosen level stays 1 until Next.
            var state = SaveHelper.Load<StateMsg>(Path.Combine(Application.persistentDataPath, "State.json"), EncryptionService.Instance);
            Assert.Equal(settlement.TimeConsume, state.LevelItems[1].TimeConsume);
            Assert.Equal((2, 1), (state.CurrentLevelID, state.ChooseLevelID));

            // The double reward, offered while its video is ready, credits the gold once and its button goes.
            Tap("UICanvas/SettlementMenu/Double/DoubleReward");
            Host.Commands.Sdk("double_fail_mfzs_video_success");
            // Checked in the saved Player.json: 140 credited twice gives 280.
            Assert.Equal(280, SaveHelper.Load<PlayerMsg>(Path.Combine(Application.persistentDataPath, "Player.json"), EncryptionService.Instance).Gold);
            Assert.False(Shown("UICanvas/SettlementMenu/Double/DoubleReward"));

            Tap("UICanvas/SettlementMenu/Next");
            // Next sets the chosen level to 2, shows "2" in the in-game menu and loads Level2
            // under LevelHolder.
            Assert.Equal("2", TextOf("UICanvas/InGameMenu/Content/Level/Level"));
            Assert.Equal(2, BagManager.Instance.StateMsg.ChooseLevelID);
            Assert.True(Shown("UICanvas/InGameMenu"));
            Assert.True(Shown("LevelHolder/Level2(Clone)/Stage0"));
        });

        [Fact]
        public void Back_pauses_behind_the_exit_panel_stay_resumes_the_rolling_ball_and_leave_returns_to_the_main_menu() => Sandbox.Run(() =>
        {
            var game = EnterGame();
            Tap("UICanvas/MainMenu/Start");
            Assert.Equal("1", TextOf("UICanvas/InGameMenu/Content/Level/Level"));
            UnityEngine.Engine.Frames(60);
            Drag(100, 300);
            // Back is tapped while the ball is still rolling from the drag.
            Tap("UICanvas/InGameMenu/Back");
            Assert.True(Shown("TopUICanvas/ExitingToMainMenu"));
            Vector3 ball = game.PlayerTransform.position;
            UnityEngine.Engine.Seconds(1);
            // While the exit panel is open, the ball does not move at all for a whole second.
            Assert.Equal(ball, game.PlayerTransform.position);

            Tap("TopUICanvas/ExitingToMainMenu/Stay");
            Assert.False(Shown("TopUICanvas/ExitingToMainMenu"));
            UnityEngine.Engine.Seconds(1);
            // After Stay the ball rolls on without a new drag.
            Assert.True(game.PlayerTransform.position.z > ball.z + 0.3f);

            Tap("UICanvas/InGameMenu/Back");
            Tap("TopUICanvas/ExitingToMainMenu/Leave");
            Assert.False(Shown("TopUICanvas/ExitingToMainMenu"));
            Assert.True(Shown("UICanvas/MainMenu"));
            Assert.False(Shown("UICanvas/InGameMenu"));
            // Leave puts the ball back at its start position (0, 3, -3) behind the main menu.
            Assert.Equal(new Vector3(0, 3, -3), game.PlayerTransform.position);
        });

        static void StartAndFallOff(InGameController game)
        {
            Tap("UICanvas/MainMenu/Start");
            UnityEngine.Engine.Frames(60);
            // Dragging from 300 to 100 tilts the stage the other way, so the ball rolls off and
            // the level is lost.
            Drag(300, 100);
            Assert.True(WaitFor(() => game.CurrentScreenState == ScreenState.Settlement, 8));
        }

        [Fact]
        public void Falling_loses_the_level_and_with_the_revive_ad_ready_a_revive_puts_the_ball_back() => Sandbox.Run(() =>
        {
            var game = EnterGame();
            StartAndFallOff(game);
            var settlement = game.settleMentViewModel;
            Assert.False(settlement.WinOrLose);
            Assert.True(Shown("UICanvas/SettlementMenu"));
            Assert.False(Shown("TopUICanvas/ReviveMessageBox"));
            // With no win recorded, the best time reads as the "__:__:__" placeholder, no gold is
            // credited and no level record is saved.
            Assert.Equal("__:__:__", settlement.HistoryPerfectTime);
            Assert.Equal(0, PlayerCharacter.Instance.PlayerMsg.Gold);
            Assert.Empty(BagManager.Instance.StateMsg.LevelItems);

            // The revive box appears only once the revive video is reported ready.
            Host.Commands.Sdk("level_fail_mfzs_ready_success");
            Assert.True(Shown("TopUICanvas/ReviveMessageBox"));
            Tap("TopUICanvas/ReviveMessageBox/Revive");
            Assert.False(Shown("TopUICanvas/ReviveMessageBox"));
            // The tap only closes the box; the game returns to InGame when the video success
            // arrives.
            Host.Commands.Sdk("level_fail_mfzs_video_success");
            Assert.Equal(ScreenState.InGame, game.CurrentScreenState);
            Assert.True(Shown("UICanvas/InGameMenu"));
            UnityEngine.Engine.Frames(30);
            Assert.Equal(BallState.Normal, game.ballMoveController.currentState);
            // After 30 frames the ball is rolling normally on the road, at a height of about 1
            // (compared to one decimal place).
            Assert.Equal(1f, game.PlayerTransform.position.y, 1);
        });

        [Fact]
        public void Collected_pickups_are_kept_on_confirm_hidden_when_the_level_is_played_again_and_fragments_count_toward_their_avatar() => Sandbox.Run(() =>
        {
            var game = EnterGame();
            Tap("UICanvas/MainMenu/Start");
            UnityEngine.Engine.Frames(60);
            Drag(100, 300);
            Assert.True(WaitFor(() => game.ballMoveController.currentState == BallState.Normal && Shown("LevelHolder/Level1(Clone)/Stage1"), 8));
            // Tilted back, the ball rolls off the second stage's near end: a loss, with both pickups taken.
            Drag(300, 100);
            Assert.True(WaitFor(() => game.CurrentScreenState == ScreenState.Settlement, 8));
            Assert.True(Shown("TopUICanvas/GetFragmentMessageBox"));
            Tap("TopUICanvas/GetFragmentMessageBox/Confirm");
            Assert.False(Shown("TopUICanvas/GetFragmentMessageBox"));
            // Entry 1 of collectionItems holds what this run picked up in level 1, kept after the
            // confirm.
            var collected = PlayerCharacter.Instance.PlayerMsg.CollectionItems.collectionItems[1];
            Assert.Equal(new[] { "Gold1" }, collected.GoldNames);
            Assert.Equal(new[] { "Fragment1" }, collected.FragmentNames);
            // This loss credits 50 gold with no level bonus.
            Assert.Equal(50, PlayerCharacter.Instance.PlayerMsg.Gold);
            // The one avatar won by fragments gets this run's one fragment.
            Assert.Equal("avatar2", game.FragmentName);
            // Inventory.json counts fragments under "Avatar2", a key written differently from
            // FragmentName's "avatar2".
            Assert.Equal(1, SaveHelper.Load<Dictionary<string, int>>(Path.Combine(Application.persistentDataPath, "Inventory.json"), EncryptionService.Instance)["Avatar2"]);

            // Not passed, so no Next; Return loads level 1 again, without the pickups already collected.
            Assert.False(Shown("UICanvas/SettlementMenu/Next"));
            Tap("UICanvas/SettlementMenu/Return");
            // The platform shows that level 1 is back, and Find returning nothing for Gold1 and
            // Fragment1 shows the collected pickups are not active.
            Assert.True(Shown("LevelHolder/Level1(Clone)/Stage0/Platform"));
            Assert.False(Shown("LevelHolder/Level1(Clone)/Stage0/Gold1"));
            Assert.False(Shown("LevelHolder/Level1(Clone)/Stage0/Fragment1"));
        });

        [Fact]
        public void Settlement_gives_the_level_gold_on_the_first_clear_only_keeps_the_fastest_time_and_the_last_level_opens_no_next() => Sandbox.Run(() =>
        {
            var game = EnterGame();
            var settlement = game.settleMentViewModel;
            var state = BagManager.Instance.StateMsg;
            // SettlementShow is called directly on a prepared win with Gold1 collected, without
            // playing the level.
            settlement.WinOrLose = true;
            game.tempCollection.GoldNames.Add("Gold1");

            game.TimeCounter = "00:05:10";
            game.SettlementShow();
            // First win of level 1: 100 level gold plus 40 for Gold1 makes "140".
            Assert.Equal("140", settlement.GoldNum);
            Assert.Equal("00:05:10", state.LevelItems[1].TimeConsume);
            Assert.Equal((2, 1), (state.CurrentLevelID, state.ChooseLevelID));
            Assert.True(settlement.HasPassLevel);

            game.TimeCounter = "00:05:20";
            game.SettlementShow();
            // Second win: only the 40 for Gold1 is given, and the slower 00:05:20 does not replace
            // the recorded 00:05:10.
            Assert.Equal("40", settlement.GoldNum);
            Assert.Equal("00:05:10", state.LevelItems[1].TimeConsume);
            Assert.Equal("00:05:10", settlement.HistoryPerfectTime);

            // 00:04:90 counts as faster and replaces the record. Gold is now 140 + 40 + 40 over
            // the three wins.
            game.TimeCounter = "00:04:90";
            game.SettlementShow();
            Assert.Equal("00:04:90", state.LevelItems[1].TimeConsume);
            Assert.Equal(140 + 40 + 40, PlayerCharacter.Instance.PlayerMsg.Gold);

            // With the current level set to 2, taken here as the last level, a win records its
            // time, but HasPassLevel is false and CurrentLevelID stays 2.
            ClientService.Instance.ServerService.SetCurrentLevel(2);
            game.TimeCounter = "00:06:00";
            game.SettlementShow();
            Assert.Equal("00:06:00", state.LevelItems[2].TimeConsume);
            Assert.False(settlement.HasPassLevel);
            Assert.Equal(2, state.CurrentLevelID);

            settlement.WinOrLose = false;
            game.SettlementShow();
            // The 140 above 220 comes from the level 2 win and this loss together.
            Assert.Equal(140 + 40 + 40 + 140, PlayerCharacter.Instance.PlayerMsg.Gold);
        });

        [Fact]
        public void Retry_replays_in_place_home_reloads_behind_the_main_menu_and_the_skip_ad_passes_the_level() => Sandbox.Run(() =>
        {
            var game = EnterGame();
            StartAndFallOff(game);
            // Replay goes straight back into the game with the ball above its start again (z about
            // -3, y over 2).
            Tap("UICanvas/SettlementMenu/Replay");
            Assert.Equal(ScreenState.InGame, game.CurrentScreenState);
            Assert.True(Shown("UICanvas/InGameMenu"));
            Assert.Equal(-3f, game.PlayerTransform.position.z, 1);
            Assert.True(game.PlayerTransform.position.y > 2);

            UnityEngine.Engine.Frames(60);
            Drag(300, 100);
            Assert.True(WaitFor(() => game.CurrentScreenState == ScreenState.Settlement, 8));
            Tap("UICanvas/SettlementMenu/Return");
            Assert.True(Shown("UICanvas/MainMenu"));
            Assert.False(Shown("UICanvas/SettlementMenu"));
            // Return shows the main menu frozen again at time scale 0, with the ball at (0, 3,
            // -3).
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(new Vector3(0, 3, -3), game.PlayerTransform.position);

            Host.Commands.Sdk("pass_mfzs_ready_success");
            Tap("UICanvas/MainMenu/Start");
            Tap("UICanvas/InGameMenu/Skip");
            // Skip alone does not advance: the chosen level stays 1 until the pass video succeeds.
            Assert.Equal(1, BagManager.Instance.StateMsg.ChooseLevelID);
            Host.Commands.Sdk("pass_mfzs_video_success");
            var state = BagManager.Instance.StateMsg;
            // The skipped level is recorded with the placeholder time, the current and chosen
            // levels both move to 2, and the main menu is shown.
            Assert.Equal("__:__:__", state.LevelItems[1].TimeConsume);
            Assert.Equal((2, 2), (state.CurrentLevelID, state.ChooseLevelID));
            Assert.Equal("2", game.LevelNum);
            Assert.True(Shown("UICanvas/MainMenu"));

            // A later win of the skipped level replaces the placeholder with its time.
            ClientService.Instance.ServerService.SetCurrentLevel(1);
            game.settleMentViewModel.WinOrLose = true;
            game.TimeCounter = "00:05:10";
            game.SettlementShow();
            Assert.Equal("00:05:10", state.LevelItems[1].TimeConsume);
        });

        sealed class FloatEq : IEqualityComparer<float>
        {
            /// <summary>
            /// The tolerance is 1e-4, because fractions such as 0.25 + 0.25 / 6 come out of float
            /// sums inexactly.
            /// </summary>
            public bool Equals(float a, float b) => Mathf.Abs(a - b) < 1e-4f;
            /// <summary>
            /// A constant hash puts every value in one bucket, so Equals alone decides and
            /// near-equal floats are never split by their hashes.
            /// </summary>
            public int GetHashCode(float f) => 0;
        }
    }
}
