// HoleBall's scenes as the player builds them from its bundle "holeball.unity3d": Start (the startup tasks),
// Login (StartLogin's loading screen) and MainMenu (the game: menus, levels, settlement), with the objects,
// components and inspector values the scripts look up.
using Gravity.ColorRoad;
using Gravity.DataBinding;
using MK.Glow;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Register hands each scene path and prefab path a builder delegate and runs none of them
    /// itself. Every builder creates its GameObjects in code and fills the fields that the game
    /// components read, so each name, tag and binding path written here has to stay equal to what
    /// those components look up.
    /// </summary>
    public static class HoleBall
    {
        /// <summary>
        /// This value is passed with each scene registration and is also the prefix of the level
        /// prefab paths, so Level1 is registered as "holeball.unity3d/Level1".
        /// </summary>
        const string Bundle = "holeball.unity3d";

        public static void Register()
        {
            // One SceneLoadingTask instance, aimed at the Login scene, is given both to GameLogin
            // and to StartupController, so both refer to the same loader.
            SceneManager.Register("Game/HoleBall/Scenes/Start", -1, () =>
            {
                new GameObject("MasterServer", typeof(MasterServer));
                var verify = new GameObject("VerifyGameDoc").AddComponent<VerifyGameDoc>();
                // This must equal the name passed to MessageBox at the end of this builder,
                // because that call creates the panel under exactly this name.
                verify.messageBoxName = "MessageBoxYesNoPanel";
                var login = new GameObject("GameLogin").AddComponent<GameLogin>();
                var loading = new GameObject("SceneLoadingTask").AddComponent<SceneLoadingTask>();
                loading.sceneName = "Game/HoleBall/Scenes/Login";
                login.loadingTask = loading;
                var startup = new GameObject("StartupController").AddComponent<StartupController>();
                startup.loadingTask = loading;
                // The weights are 1, 1 and 2. Out of a total weight of 4, the loading task carries
                // half and verification and login carry a quarter each.
                startup.configs = new[] { Task(verify, 1), Task(login, 1), Task(loading, 2) };
                // The YesNo panel sits under a UICanvas that holds MessageBoxManager, and
                // MessageBox leaves the panel inactive.
                MessageBox(new GameObject("UICanvas", typeof(MessageBoxManager)).transform, "MessageBoxYesNoPanel");
            }, Bundle);

            SceneManager.Register("Game/HoleBall/Scenes/Login", -1, () => new GameObject("StartLogin", typeof(StartLogin)), Bundle);

            // Ball and Level are passed as factories here and are not called, so no ball or level
            // object exists until something requests those paths.
            SceneManager.Register("Game/HoleBall/Scenes/MainMenu", -1, Game, Bundle);
            Resources.RegisterPrefab("Player/Player1", Ball);
            // Each path passes its own name to Level, so the root object is named Level1 or
            // Level2, matching the last segment of the path.
            Resources.RegisterPrefab(Bundle + "/Level1", () => Level("Level1"));
            Resources.RegisterPrefab(Bundle + "/Level2", () => Level("Level2"));
        }

        // The game: the camera, the fail floor under the road, the controllers and the screens; the level
        // comes from the bundle when InGameController wakes.
        static void Game()
        {
            // This object stays empty. Its transform becomes InGameLevelController.levelHolder,
            // the parent that levels are placed under.
            var levelHolder = new GameObject("LevelHolder");
            // The Skybox, MKGlowFree and CameraFollower on this object are handed to
            // InGameController further down.
            var camera = new GameObject("Main Camera", typeof(Camera), typeof(Skybox), typeof(MKGlowFree), typeof(CameraFollower)) { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 12, -14);
            // The floor is a solid box 200 wide, 1 thick and 200 deep, placed at y -10. Level
            // platforms sit at y 0, so a ball that falls off the road meets this box about ten
            // units lower.
            var floor = new GameObject("FailedFloor", typeof(BoxCollider), typeof(FailedDetection)) { tag = "FailedFloor" };
            floor.GetComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            floor.transform.position = new Vector3(0, -10, 0);

            var game = new GameObject("InGameController");
            var audio = game.AddComponent<GameAudioManager>();
            // The AudioSource lives on the controller object and plays the clip loaded from
            // "Audio/bgm" on a loop at volume 0.7.
            audio.loopBgm = game.AddComponent<AudioSource>();
            audio.loopBgm.clip = Resources.Load<AudioClip>("Audio/bgm");
            audio.loopBgm.loop = true;
            audio.loopBgm.volume = 0.7f;
            // Binding paths such as "MainMenuViewModel.StartGame" begin with a view-model type
            // name, and all of these view models are placed on this one object.
            game.AddComponent<MainMenuViewModel>();
            game.AddComponent<InGameLevelController>().levelHolder = levelHolder.transform;
            var controller = game.AddComponent<InGameController>();
            controller.inGameMenuViewModel = game.AddComponent<InGameMenuViewModel>();
            controller.settleMentViewModel = game.AddComponent<SettlementViewModel>();
            controller.levelChooseViewModel = game.AddComponent<LevelChooseViewModel>();
            controller.cameraFollower = camera.GetComponent<CameraFollower>();
            controller.failedFloor = floor.GetComponent<FailedDetection>();
            controller.skyBox = camera.GetComponent<Skybox>();
            controller.MainCameraMK = camera.GetComponent<MKGlowFree>();
            // The UI camera and the top UI camera are separate objects, and each carries its own
            // MKGlowFree. Only the glow components are kept on the controller.
            controller.UICameraMK = new GameObject("UICamera", typeof(Camera), typeof(MKGlowFree)).GetComponent<MKGlowFree>();
            controller.TopUICameraMK = new GameObject("TopUICamera", typeof(Camera), typeof(MKGlowFree)).GetComponent<MKGlowFree>();
            controller.triumphEffect = new GameObject("TriumphEffect", typeof(ParticleSystem));
            controller.fallingCollideEffect = new GameObject("FallingCollideEffect", typeof(ParticleSystem));
            controller.collideEffect = new GameObject("CollideEffect", typeof(ParticleSystem));
            controller.fogMaterial = new Material((Shader)null) { name = "Fog" };
            controller.lightMaterial = new Material((Shader)null) { name = "Light" };

            // TopUICanvas has no components of its own. It serves as ScreenManagerEx.panelRoot and
            // holds the revive, fragment and exit message boxes.
            var top = new GameObject("TopUICanvas").transform;
            var ui = new GameObject("UICanvas", typeof(ScreenManagerEx)).transform;
            ui.GetComponent<ScreenManagerEx>().panelRoot = top;
            Button(Child(ui, "MainMenu").transform, "Start", "MainMenuViewModel.StartGame");
            var inGame = Child(ui, "InGameMenu");
            // This label sits at InGameMenu/Content/Level, one level deeper than the buttons.
            Label(Child(Child(inGame.transform, "Content").transform, "Level").transform, "Level", "InGameController.LevelNum");
            Button(inGame.transform, "Back", "InGameController.BackButtonInGame");
            Button(inGame.transform, "Skip", "InGameController.SkipLevelButton");
            // The settlement: this run's time, the level's limit, the record (shown when the level has one),
            // the gold and fragments won; Next once the level is passed, the double reward while it is offered
            // and not yet taken.
            var settlement = Child(ui, "SettlementMenu");
            Label(settlement.transform, "Time", "SettlementViewModel.TimeConsume");
            Label(settlement.transform, "LimitTime", "SettlementViewModel.LimitTime");
            // The record label carries two binders: TextBinder for its text and ActiveBinder for
            // whether it is visible.
            Shown(Label(settlement.transform, "HistoryTime", "SettlementViewModel.HistoryPerfectTime"), "SettlementViewModel.IsShowHistoryTime");
            Label(settlement.transform, "Gold", "SettlementViewModel.GoldNum");
            Label(settlement.transform, "Fragment", "SettlementViewModel.FragmentNum");
            Shown(Button(settlement.transform, "Next", "SettlementViewModel.OnClickNextLevel"), "SettlementViewModel.HasPassLevel");
            Button(settlement.transform, "Replay", "SettlementViewModel.ReplayButton");
            Button(settlement.transform, "Return", "SettlementViewModel.OnClickReturn");
            // There are two gates. IsShowDoubleReward shows the Double group, and the inverted
            // binder shows the button while HaveGetDoubleReward is false. For example, if the
            // reward is offered and not yet taken, both are visible; once it is taken, the button
            // hides but the group stays.
            var offer = Shown(Child(settlement.transform, "Double"), "SettlementViewModel.IsShowDoubleReward");
            Shown(Button(offer.transform, "DoubleReward", "SettlementViewModel.DoubleRewardButton"), "SettlementViewModel.HaveGetDoubleReward", true);
            var revive = Child(top, "ReviveMessageBox");
            Button(revive.transform, "Revive", "SettlementViewModel.ReviveButton");
            Button(revive.transform, "Cancel", "SettlementViewModel.OnClickCancel");
            var fragment = Child(top, "GetFragmentMessageBox");
            Button(fragment.transform, "Confirm", "InGameController.FragmentMessageBoxConfirm");
            var exiting = Child(top, "ExitingToMainMenu");
            Button(exiting.transform, "Stay", "InGameMenuViewModel.OnClickStay");
            Button(exiting.transform, "Leave", "InGameMenuViewModel.OnClickLeave");
            // MainMenu is the only screen left active. Deactivating these roots also hides every
            // child that was built under them.
            foreach (var screen in new[] { inGame, settlement, revive, fragment, exiting }) screen.SetActive(false);
        }

        // The ball: tag "Player", a sphere with a body, its trail.
        static GameObject Ball()
        {
            var ball = new GameObject("Player1", typeof(SphereCollider), typeof(Rigidbody), typeof(MeshRenderer)) { tag = "Player" };
            var move = ball.AddComponent<BallMoveController>();
            move.ballRigidbody = ball.GetComponent<Rigidbody>();
            // Child returns a GameObject, so trialEffect receives the Trail object, not its
            // TrailRenderer.
            move.trialEffect = Child(ball.transform, "Trail", typeof(TrailRenderer));
            return ball;
        }

        // A level: two stages of road, the ball's spawn above the first, a gold and a fragment on it, the
        // trigger at its end that carries the ball to the second, and the goal at the second's end.
        static GameObject Level(string name)
        {
            // Worked positions along z: Stage0's platform spans -6 to 6 and Stage1's spans 10 to
            // 22. The spawn is at z -3, three units up. The aim is at z 12, the first stage's
            // trigger covers 5 to 6, and the goal covers 21.5 to 22.5.
            var level = new GameObject(name);
            var holder = Child(level.transform, "PlayerHolder");
            holder.tag = "PlayerHolder";
            // The spawn sits 3 above and 3 behind the level origin, which is over the back half of
            // the first platform.
            holder.transform.localPosition = new Vector3(0, 3, -3);
            var first = Stage(level.transform, "Stage0", Vector3.zero);
            var second = Stage(level.transform, "Stage1", new Vector3(0, 0, 16));
            var aim = Child(second, "Aim").transform;
            // The offset is local to Stage1 (z 16), which puts the aim at z 12, two units above
            // the second platform's near part.
            aim.localPosition = new Vector3(0, 2, -4);
            var path = Child(first, "PathFixed", typeof(BoxCollider)).AddComponent<PathFixed>();
            // This trigger is 4 wide, matching the platform, and spans z 5 to 6, so the ball
            // reaches it at the end of the first stage.
            Box(path.gameObject, new Vector3(0, 1, 5.5f), new Vector3(4, 2, 1)).isTrigger = true;
            path.nextTransform = aim;
            path.nextStageTransform = second;
            Box(Child(second, "Goal", typeof(BoxCollider), typeof(TriumphDetection)), new Vector3(0, 1, 6), new Vector3(4, 2, 1));
            var collection = Child(level.transform, "CollectionManager").AddComponent<CollectionManager>();
            // The collections hold the pickup's parent item rather than the tagged trigger child.
            // The gold is at the first stage's centre and the fragment 2.5 further along.
            collection.golds = new[] { Pickup(first, "Gold1", "Gold", new Vector3(0, 1, 0)) };
            collection.fragments = new[] { Pickup(first, "Fragment1", "Fragment", new Vector3(0, 1, 2.5f)) };
            Child(level.transform, "StageManager").AddComponent<StageManager>().stages = new[] { first, second };
            return level;
        }

        /// <summary>
        /// Each stage is a StageController with a 4×1×12 Platform child. The platform's
        /// InitialDetection points back to its own stage.
        /// </summary>
        static Transform Stage(Transform level, string name, Vector3 position)
        {
            var stage = Child(level, name).AddComponent<StageController>();
            stage.transform.localPosition = position;
            var platform = Child(stage.transform, "Platform", typeof(BoxCollider));
            Box(platform, Vector3.zero, new Vector3(4, 1, 12));
            platform.AddComponent<InitialDetection>().stageController = stage;
            return stage.transform;
        }

        // A pickup: the object named in the collections, holding the trigger that CollideTest watches.
        static Transform Pickup(Transform stage, string name, string tag, Vector3 position)
        {
            // The item stays untagged. Only its Pickup child carries the "Gold" or "Fragment" tag,
            // the trigger sphere and CollideTest with its two effects and a duration of 0.3.
            var item = Child(stage, name).transform;
            item.localPosition = position;
            var trigger = Child(item, "Pickup", typeof(SphereCollider));
            trigger.tag = tag;
            trigger.GetComponent<SphereCollider>().isTrigger = true;
            var collide = trigger.AddComponent<CollideTest>();
            collide.collideFx = Child(trigger.transform, "CollideFx", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            collide.alwaysFx = Child(trigger.transform, "AlwaysFx", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            collide.duration = 0.3f;
            return item;
        }

        /// <summary>
        /// Box moves the object and sizes its existing BoxCollider. Every caller passes an object
        /// created with a BoxCollider, which GetComponent needs to find one.
        /// </summary>
        static BoxCollider Box(GameObject go, Vector3 localPosition, Vector3 size)
        {
            go.transform.localPosition = localPosition;
            var box = go.GetComponent<BoxCollider>();
            box.size = size;
            return box;
        }

        /// <summary>
        /// The command string goes into the button's CommandBinder, and the object is returned so
        /// that Shown can wrap it.
        /// </summary>
        static GameObject Button(Transform parent, string name, string command)
        {
            var button = Child(parent, name, typeof(Button));
            button.AddComponent<CommandBinder>().path = command;
            return button;
        }

        // A text showing a property.
        static GameObject Label(Transform parent, string name, string property)
        {
            var label = Child(parent, name, typeof(Text));
            label.AddComponent<TextBinder>().path = property;
            return label;
        }

        // An object shown while a bool property is true (false with invert).
        static GameObject Shown(GameObject go, string property, bool invert = false)
        {
            // Shown returns the same object, so it can wrap a Label or Button call directly.
            var binder = go.AddComponent<ActiveBinder>();
            binder.path = property;
            binder.invert = invert;
            return go;
        }

        /// <summary>
        /// The config stores the worker's GameObject, not the component, together with its weight.
        /// </summary>
        static StartupController.TaskConfig Task(Component worker, float weight)
            => new StartupController.TaskConfig { worker = worker.gameObject, weight = weight };

        /// <summary>
        /// Because worldPositionStays is false, a new child starts at its parent's origin with the
        /// parent's orientation. The callers' localPosition values are offsets from that point.
        /// </summary>
        static GameObject Child(Transform parent, string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// Yes and No each carry a Button and a Text on the same object. The whole panel starts
        /// inactive.
        /// </summary>
        static void MessageBox(Transform canvas, string name)
        {
            var box = Child(canvas, name);
            Child(box.transform, "Title", typeof(Text));
            Child(box.transform, "Message", typeof(Text));
            Child(box.transform, "Yes", typeof(Button), typeof(Text));
            Child(box.transform, "No", typeof(Button), typeof(Text));
            box.SetActive(false);
        }
    }
}
