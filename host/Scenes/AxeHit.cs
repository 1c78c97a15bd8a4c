// AxeHit's scenes as the player builds them: the menu (with its level select), one stage scene per stage
// of the "axe" table (every fifth a boss stage), and the floating red packet the stages load.
// World layout of a stage: an orthographic camera of size 5 at z -10 looks down +z at the boards at z -4;
// from the top a wall (y 3), a swaying log (y 1.5), the swaying target board (y -0.5) and a danger board
// (y -3); a boss stage holds the boss (y 0) instead.
using System.Reflection;
using EZCameraShake;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Axe = AxeHit;

namespace Host.Scenes
{
    public static class AxeHit
    {
        /// <summary>
        /// BossHealth sets both the boss's health and the boss slider's maxValue on a boss stage,
        /// so a change here moves both together.
        /// </summary>
        public const float BoardZ = -4f, BossHealth = 3f;

        public static void Register()
        {
            // Each registration pairs a scene path with a number and a builder that makes the
            // scene's objects. The menu takes 2 and a stage takes 10 plus its id, so stage 3
            // becomes 13.
            SceneManager.Register("Game/AxeHit/Scenes/MainMenu", 2, Menu);
            foreach (var stage in Axe.GameTables.inst.stages)
            {
                // The id is copied into a local declared inside the loop, so each Stage lambda
                // keeps its own number and holds no reference to the table row.
                int id = stage.id;
                SceneManager.Register("Game/AxeHit/Scenes/" + id, 10 + id, () => Stage(id));
            }
            // The prefab is built only when it is asked for by name. It has a solid box collider
            // that is not a trigger and carries the same Wall tag as a stage's wall.
            Resources.RegisterPrefab("axehit_hongbao", () =>
            {
                var go = new GameObject("axehit_hongbao", typeof(BoxCollider)) { tag = "Wall" };
                go.GetComponent<BoxCollider>().size = new Vector3(1f, 1.2f, 0.2f);
                return go;
            });
        }

        /// <summary>
        /// SetParent with false keeps the new object's local values, so it sits at its parent's
        /// origin. A null parent leaves it at the scene root.
        /// </summary>
        static GameObject Go(string name, Transform parent, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        static Text Label(string name, Transform parent) => Go(name, parent, typeof(Text)).GetComponent<Text>();

        /// <summary>
        /// A button gets an Image beside it, as uGUI buttons usually have, and its only listener is
        /// the one given here.
        /// </summary>
        static Button Btn(string name, Transform parent, UnityAction onClick)
        {
            var button = Go(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Reflection reaches non-public instance fields by exact name. GetField returns null for a
        /// name the type lacks, and the SetValue call on that null then throws.
        /// </summary>
        static void SetPrivate(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>
        /// The MainCamera tag lets Camera.main find this camera. The CameraShaker sits on the same
        /// object so that shakes move this view.
        /// </summary>
        static void MainCamera()
        {
            var cam = new GameObject("Main Camera", typeof(Camera), typeof(CameraShaker)) { tag = "MainCamera" };
            cam.GetComponent<Camera>().orthographic = true;
            cam.transform.position = new Vector3(0f, 0f, -10f);
        }

        static void Menu()
        {
            MainCamera();
            // The object is named "ADManager" because Commands.Sdk looks it up by that name before
            // it falls back to a search by type.
            new GameObject("ADManager", typeof(ADManager));
            new GameObject("BGMusic", typeof(Axe.BGMusic)) { tag = "BGMusic" };
            new GameObject("Crack");

            // The canvas carries the AudioSource that the menu plays its axe sound through
            // (axeAs).
            var canvas = new GameObject("Canvas", typeof(AudioSource)).transform;
            var menu = canvas.gameObject.AddComponent<Axe.MainMenu>();
            menu.txtCoin = Label("Coin", canvas);
            // Both the menu and stage coin labels carry the GoldText tag, so a lookup by tag finds
            // whichever one is loaded.
            menu.txtCoin.tag = "GoldText";
            menu.txtCash = Label("Cash", canvas);
            menu.stageNow = Label("Stage", canvas);
            menu.bestScore = Label("Best", canvas);
            menu.axeAs = canvas.GetComponent<AudioSource>();
            menu.axeSoundAfter = 1f;
            menu.muteButton = Btn("Mute", canvas, menu.MuteUnmute);
            // These sprites carry only a name, so mute state can be read from the button's sprite
            // name.
            menu.mute = new Sprite { name = "mute" };
            menu.unmute = new Sprite { name = "unmute" };
            menu.maskPanel = Go("Mask", canvas);
            Btn("Play", canvas, menu.Play);
            Btn("Home", canvas, menu.BackHome);

            // The level select sits at the scene root rather than under the canvas, and it starts
            // inactive until the Levels button shows it.
            var levels = new GameObject("LevelSelect");
            levels.SetActive(false);
            Btn("Levels", canvas, () => levels.SetActive(true));
            var ls = levels.AddComponent<Axe.LSCanvas>();
            ls.unlocked = new Sprite { name = "unlocked" };
            ls.locked = new Sprite { name = "locked" };
            // There is one button for each stage in stageTotal. Index i is shown as number i+1, so
            // i 0 becomes "Level1" and calls LevelLoad("1").
            ls.allLevels = new GameObject[Axe.GameTables.inst.stageTotal];
            for (int i = 0; i < ls.allLevels.Length; i++)
            {
                // The number is declared inside the loop body, so each button's lambda captures
                // its own string and not a shared counter.
                string number = (i + 1).ToString();
                var button = Btn("Level" + number, levels.transform, () => ls.LevelLoad(number));
                // Every level button gets an Animator, even though no controller is assigned to it
                // here.
                button.gameObject.AddComponent<Animator>();
                Label("Text", button.transform);
                ls.allLevels[i] = button.gameObject;
            }
            Btn("UnlockAll", levels.transform, ls.UnlockAll);
            Btn("Back", levels.transform, ls.Back);
        }

        static GameObject Effect(string name)
        {
            // Each effect carries a DestroySelf with a lifeline of 1, which it keeps when it is
            // copied for a hit.
            var go = new GameObject(name, typeof(Axe.DestroySelf));
            go.GetComponent<Axe.DestroySelf>().lifeline = 1f;
            return go;
        }

        // The thrown axe: the spinning axe (child 0: head, edge, fire effect) and its blade collider (child 1).
        static GameObject AxePrefab()
        {
            var root = new GameObject("Axe");
            // The AxeModel holds the Rigidbody with gravity off, the sound source and the
            // controller. It is child 0 of the root, and the blade is child 1.
            var model = Go("AxeModel", root.transform, typeof(Rigidbody), typeof(AudioSource), typeof(Axe.AxeController));
            model.tag = "Player";
            model.GetComponent<Rigidbody>().useGravity = false;
            // The hierarchy runs Head, then Edge, then Fire, and the fire effect starts inactive.
            var edge = Go("Edge", Go("Head", model.transform).transform);
            Go("Fire", edge.transform).SetActive(false);
            var axe = model.GetComponent<Axe.AxeController>();
            var clip = new[] { new AudioClip { name = "hit" } };
            // All four hit sounds share one array that holds a single clip.
            axe.wallHitSound = axe.woodHitSound = axe.targetHitSound = axe.dangerHitSound = clip;
            axe.woodParticles = Effect("WoodParticles");
            axe.wallParticles = Effect("WallParticles");
            axe.targetParticles = Effect("TargetParticles");
            axe.bossParticle = Effect("BossParticle");

            // The blade is a separate small body of 0.3 units on each side. Its BladeProxy points
            // back at the model's AxeController, so blade contacts reach that one controller.
            var blade = Go("Blade", root.transform, typeof(Rigidbody), typeof(BoxCollider), typeof(Axe.BladeProxy));
            blade.tag = "Player";
            blade.GetComponent<Rigidbody>().useGravity = false;
            blade.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
            blade.GetComponent<Axe.BladeProxy>().script = axe;
            return root;
        }

        /// <summary>
        /// A piece is a trigger box under a board. It has no gravity and all constraints frozen, so
        /// it stays where the board places it, at a local offset.
        /// </summary>
        static void Piece(string name, Transform board, string tag, Vector3 local, Vector3 size)
        {
            var piece = Go(name, board, typeof(BoxCollider), typeof(Rigidbody), typeof(MeshRenderer));
            piece.tag = tag;
            piece.transform.localPosition = local;
            var box = piece.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            var rb = piece.GetComponent<Rigidbody>();
            rb.useGravity = false;
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }

        /// <summary>
        /// A swaying object starts at x -0.5 on the board plane with a moveAmount of one unit along
        /// +x. The log is given moveTime 1 and the target moveTime 2.
        /// </summary>
        static GameObject Swaying(string name, float y, float time)
        {
            var go = new GameObject(name, typeof(Axe.MovementScript));
            go.transform.position = new Vector3(-0.5f, y, BoardZ);
            var mover = go.GetComponent<Axe.MovementScript>();
            mover.moveAmount = Vector3.right;
            mover.moveTime = time;
            return go;
        }

        static void Stage(int id)
        {
            MainCamera();
            // The axe is built as an asset and not placed in the scene. The GameController gets
            // that asset as its axe.
            var axe = Engine.BuildAsset(AxePrefab);
            new GameObject("GameController", typeof(Axe.GameController)) { tag = "GameController" }.GetComponent<Axe.GameController>().axe = axe;

            // The table decides the layout: a boss stage gets only the boss, and any other stage
            // gets the wall, log, target and danger boards.
            bool boss = Axe.GameTables.inst.IsBossStage(id);
            if (boss)
            {
                // The parent carries the BossParent tag and the script. The hittable piece under
                // Body carries the Boss tag, is 2 wide and 3 high, and sits at the parent's
                // origin.
                var parent = new GameObject("Boss", typeof(Axe.BossScript)) { tag = "BossParent" };
                parent.transform.position = new Vector3(0f, 0f, BoardZ);
                var script = parent.GetComponent<Axe.BossScript>();
                script.health = BossHealth;
                script.damage = 1f;
                Piece("Piece", Go("Body", parent.transform).transform, "Boss", Vector3.zero, new Vector3(2f, 3f, 0.2f));
            }
            else
            {
                // The wall is a solid collider, not a trigger, 5.6 wide at y 3, and it does not
                // sway.
                var wall = new GameObject("Wall", typeof(BoxCollider)) { tag = "Wall" };
                wall.transform.position = new Vector3(0f, 3f, BoardZ);
                wall.GetComponent<BoxCollider>().size = new Vector3(5.6f, 0.6f, 0.2f);

                // The Wood trigger is a child of the swaying Log, so it moves with the log.
                var wood = Go("Wood", Swaying("Log", 1.5f, 1f).transform, typeof(BoxCollider));
                wood.tag = "Wood";
                wood.GetComponent<BoxCollider>().isTrigger = true;
                wood.GetComponent<BoxCollider>().size = new Vector3(2f, 0.8f, 0.2f);

                var target = Swaying("Target", -0.5f, 2f);
                target.tag = "TargetParent";
                var board = Go("Board", target.transform);
                // The two halves are each 1 wide at local x ±0.5, so together they cover -1 to 1
                // with no gap. Both carry the Target tag.
                Piece("Left", board.transform, "Target", new Vector3(-0.5f, 0f, 0f), new Vector3(1f, 1.5f, 0.2f));
                Piece("Right", board.transform, "Target", new Vector3(0.5f, 0f, 0f), new Vector3(1f, 1.5f, 0.2f));

                // The danger board stays still at y -3. Its single piece, 2 by 1, carries the
                // Danger tag.
                var danger = new GameObject("Danger");
                danger.transform.position = new Vector3(0f, -3f, BoardZ);
                Piece("Piece", Go("Board", danger.transform).transform, "Danger", Vector3.zero, new Vector3(2f, 1f, 0.2f));
            }

            var canvas = new GameObject("Canvas") { tag = "ButtonCanvas" }.transform;
            var bc = canvas.gameObject.AddComponent<Axe.ButtonCanvas>();
            // The icon prefab is built as an asset. One icon already sits under Axes when the
            // scene starts.
            bc.axePrefab = Engine.BuildAsset(() => new GameObject("AxeIcon", typeof(Image)));
            bc.axesParent = Go("Axes", canvas);
            Go("AxeIcon", bc.axesParent.transform, typeof(Image));
            bc.axeNumText = Label("AxeNum", canvas);
            bc.disabledColor = Color.grey;
            bc.txtCoin = Label("Coin", canvas);
            bc.txtCoin.tag = "GoldText";
            bc.txtCash = Label("Cash", canvas);
            bc.scoreText = Label("Score", canvas);
            bc.bestScoreText = Label("Best", canvas);
            bc.levelNumber = Label("Level", canvas);
            bc.muteButton = Btn("Mute", canvas, bc.MuteUnmute);
            bc.mute = new Sprite { name = "mute" };
            bc.unmute = new Sprite { name = "unmute" };
            bc.maskPanel = Go("Mask", canvas);
            bc.winParticles = Engine.BuildAsset(() => Effect("WinParticles"));
            bc.bossSlider = Go("BossHealth", canvas, typeof(Slider)).GetComponent<Slider>();
            // The slider's maximum is the boss's health on a boss stage and 1 otherwise. It starts
            // hidden in both cases.
            bc.bossSlider.maxValue = boss ? BossHealth : 1f;
            bc.bossSlider.gameObject.SetActive(false);

            // The lose panel is named RevivePanel. ReviveCtrl's timer image and text are private,
            // so they are set by name through SetPrivate.
            bc.losePanel = Go("RevivePanel", canvas);
            bc.losePanel.SetActive(false);
            var revive = bc.losePanel.AddComponent<Axe.ReviveCtrl>();
            SetPrivate(revive, "m_TimerBG", Go("TimerBG", bc.losePanel.transform, typeof(Image)).GetComponent<Image>());
            SetPrivate(revive, "m_TimerText", Label("Timer", bc.losePanel.transform));
            // The three best-score labels are numbered by panel: 1 is on the fail panel, 2 on the
            // win panel and 3 on the revive panel.
            bc.bestScoreText3 = Label("Best", bc.losePanel.transform);
            Btn("Video", bc.losePanel.transform, revive.OnVideoBtnClick);
            Btn("Pass", bc.losePanel.transform, revive.OnPassBtnClick);

            bc.failPanel = Go("FailPanel", canvas);
            bc.failPanel.SetActive(false);
            bc.curScoreText1 = Label("Score", bc.failPanel.transform);
            bc.bestScoreText1 = Label("Best", bc.failPanel.transform);
            Btn("Replay", bc.failPanel.transform, bc.OnReplayBtnClick);
            Btn("Home", bc.failPanel.transform, bc.OnHomeBtnClick);

            // All three result panels are built inactive, so a stage opens with none of them
            // shown.
            bc.winPanel = Go("WinPanel", canvas);
            bc.winPanel.SetActive(false);
            bc.curScoreText2 = Label("Score", bc.winPanel.transform);
            bc.bestScoreText2 = Label("Best", bc.winPanel.transform);
            Btn("Next", bc.winPanel.transform, bc.OnNextBtnClick);
            Btn("Home", bc.winPanel.transform, bc.OnHomeBtnClick);
        }
    }
}
