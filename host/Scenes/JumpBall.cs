// The JumpBall scenes as the player builds them: the tower, the egg's skins, the ring prefabs and the uGUI
// layers, with the names, tags and inspector values the JumpBall scripts look up.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Both scene builders call shared helpers: Hud, RevivePanel and the prefab factories Ring,
    /// Cylinder, Sign, Skin and Flutter. Prefabs are built through Engine.BuildAsset, and UI parts
    /// are found again through the Transforms the helpers return.
    /// </summary>
    public static class JumpBall
    {
        public static void Register()
        {
            SceneManager.Register("Game/JumpBall/Scenes/MainScene", 3, MainScene);
            SceneManager.Register("Game/JumpBall/Scenes/EndlessScene", 5, EndlessScene);
        }

        static void MainScene()
        {
            // GameData gets one safe ring with sectors in the front and right slots plus a star,
            // four egg skins numbered 0 to 3, two colours per colour set and two empty sprites.
            var data = new GameObject("GameData").AddComponent<GameData>();
            data.m_safePrefabs = new[] { Ring("safe", "sector", "sector", null, null, true) };
            data.m_skins = new[] { Skin(0), Skin(1), Skin(2), Skin(3) };
            data.m_colorsDanger = new[] { Color.red, Color.blue };
            data.m_colorsCylinder = new[] { Color.white, Color.gray };
            data.m_colorsSector = new[] { Color.yellow, Color.green };
            data.m_bgs = new[] { new Sprite(), new Sprite() };
            new GameObject("ADManager", typeof(ADManager));
            var audio = new GameObject("AudioManger", typeof(AudioManger)).GetComponent<AudioManger>();
            // These three fields are private, so Set writes them by name through reflection.
            // Besides the AudioSource fetched for m_audioSource, the assist and BGM sources are
            // two more sources added to the same object.
            Set(audio, "m_audioSource", audio.GetComponent<AudioSource>());
            Set(audio, "m_audioSourceAssist", audio.gameObject.AddComponent<AudioSource>());
            Set(audio, "m_audioSourceBGM", audio.gameObject.AddComponent<AudioSource>());
            // Each clip is named after its list entry, and the array keeps this order, so
            // "bgmHall" is at index 0 and "revive" at index 7.
            audio.m_audioClips = Array.ConvertAll(new[] { "bgmHall", "bgmLevel", "bgmEndless", "win", "lose", "pass", "star", "revive" }, n => new AudioClip { name = n });

            // The HUD is built before GameControll so that its background, guide, level texts and
            // bars can be assigned below.
            var hud = Hud();
            var gc = new GameObject("GameControll").AddComponent<GameControll>();
            // This creates 20 empty slots and no prefabs.
            gc.m_prefabs = new GameObject[20];
            // The pooled ring has sectors in the front and right slots, no back piece and a danger
            // piece on the left. The pool's second entry is the victory ring that closes a level.
            gc.m_prefabsPool = new[] { Ring("ring", "sector", "sector", null, "danger"), Victory() };
            gc.m_CylinderPrefab = Cylinder();
            // Passing null as the parent means the sign has no parent. Its localPosition of (0,
            // 14, 0) is therefore a world position.
            gc.m_moveSign = Engine.BuildAsset(() => Sign(null));
            gc.m_flutter = Flutter();
            (gc.m_dangerMaterial, gc.m_cylinderMaterial, gc.m_sectorMaterial) = (new Material((Shader)null), new Material((Shader)null), new Material((Shader)null));
            // Child 0 is "bg", because Hud creates it before any other child.
            gc.m_curBg = hud.GetChild(0).GetComponent<Image>();
            gc.m_noviceGuide = hud.Find("NoviceGuide").gameObject;
            gc.m_curLevel = Ui<Text>("curLevel", hud);
            gc.m_nextLevel = Ui<Text>("nextLevel", hud);
            gc.m_degreeImage = Ui<Image>("degree", hud);
            gc.m_sliderImage = Ui<Image>("slider", hud);

            // The three layer components sit on the Canvas root, while the panels they drive are
            // its children.
            var canvas = Go("Canvas", null, typeof(Canvas), typeof(SettleLayer), typeof(VictoryLayer), typeof(ReviveLayer)).transform;
            var start = Go("StartCanvas", canvas, typeof(CanvasGroup), typeof(StartLayer)).transform;
            Go("hongbao", Btn("StartBtnLevel", start).transform, typeof(Image));
            Go("hongbao", Btn("StartBtnEndless", start).transform, typeof(Image));
            Btn("SettingBtn", start);
            var setBg = Go("setBg", start, typeof(RectTransform)).transform;
            // The settings background starts with an x scale of 0, so it has no width while the
            // start screen shows.
            setBg.localScale = new Vector3(0, 1, 1);
            Btn("musicBtn", setBg);
            Btn("soundBtn", setBg);
            // start.Find("SkinBtn") returns the button created on this same line, so the mark
            // Image becomes that button's child.
            Btn("SkinBtn", start).gameObject.AddComponent<SkinTips>().m_mark = Go("mark", start.Find("SkinBtn"), typeof(Image));
            Btn("BackBtn", start);
            Ui<Text>("Score", start);
            Skins(start);

            var revive = RevivePanel(canvas);
            var rl = canvas.GetComponent<ReviveLayer>();
            rl.m_text = Ui<Text>("progress", revive);

            var settle = Go("SettlePanel", canvas, typeof(CanvasGroup)).transform;
            Btn("againBtn", settle);
            Btn("homeBtn", settle);
            // The settle panel's inner "Image (3)" is sized 560 by 300. The endless scene names
            // the same part "Image (1)".
            Ui<RectTransform>("Image (3)", Go("Image", settle).transform).sizeDelta = new Vector2(560, 300);
            var sl = canvas.GetComponent<SettleLayer>();
            sl.m_curLevelTxt = Ui<Text>("level", settle);
            sl.m_degreeTxt = Ui<Text>("degree", settle);

            var victory = Go("VictoryPanel", canvas, typeof(CanvasGroup)).transform;
            var vl = canvas.GetComponent<VictoryLayer>();
            vl.m_nextBtn = Btn("nextBtn", victory);
            vl.m_homeBtn = Btn("victoryHomeBtn", victory);
            vl.m_passTxt = Ui<Text>("pass", victory);
        }

        /// <summary>
        /// This scene builds its own HUD, controller and canvas, and does not create GameData,
        /// AudioManger, ADManager or a start canvas.
        /// </summary>
        static void EndlessScene()
        {
            var hud = Hud();
            var ec = new GameObject("EndlessGameCtrl").AddComponent<EndlessGameCtrl>();
            var ring = Ring("ring", "sector", "sector", null, "danger");
            // The pool holds the plain ring and a copy named ring_gem that also carries a gem over
            // its front slot.
            ec.m_prefabsPool = new[] { ring, Ring("ring_gem", "sector", "sector", null, "danger", gem: true) };
            ec.m_CylinderPrefab = Cylinder();
            ec.m_moveSign = Engine.BuildAsset(() => Sign(null));
            ec.m_flutter = Flutter();
            (ec.m_dangerMaterial, ec.m_cylinderMaterial, ec.m_sectorMaterial) = (new Material((Shader)null), new Material((Shader)null), new Material((Shader)null));
            ec.m_curBg = hud.GetChild(0).GetComponent<Image>();
            ec.m_noviceGuide = hud.Find("NoviceGuide").gameObject;

            // The endless revive and settle layers both read "cur" and "high" texts, each from its
            // own panel.
            var canvas = Go("Canvas", null, typeof(Canvas), typeof(EndlessReviveLayer), typeof(EndlessSettleLayer)).transform;
            var revive = RevivePanel(canvas);
            var rl = canvas.GetComponent<EndlessReviveLayer>();
            rl.m_curText = Ui<Text>("cur", revive);
            rl.m_higText = Ui<Text>("high", revive);
            var settle = Go("SettlePanel", canvas, typeof(CanvasGroup)).transform;
            Btn("againBtn", settle);
            Btn("homeBtn", settle);
            Ui<RectTransform>("Image (1)", Go("Image", settle).transform).sizeDelta = new Vector2(560, 300);
            var sl = canvas.GetComponent<EndlessSettleLayer>();
            sl.m_curText = Ui<Text>("cur", settle);
            sl.m_higText = Ui<Text>("high", settle);
        }

        // Both scenes: the camera that follows the egg, the tower that turns, the score, the floating
        // score texts, the first-play hint and the gold counter. Returns the HUD; its first child is the background.
        static Transform Hud()
        {
            // The camera stands at y 34.2 and z -12.4. Skin places the egg at y 30 and z -2.5, so
            // the camera sits above the egg and behind it in z.
            Go("GameCamera", null, typeof(Camera), typeof(CameraMove)).transform.position = new Vector3(0, 34.2f, -12.4f);
            new GameObject("GameCylinder");
            var hud = Go("GameUI", null, typeof(Canvas)).transform;
            Ui<Image>("bg", hud);
            Ui<Text>("ScoreText", hud);
            Go("Fullter", hud, typeof(RectTransform));
            // The guide's object is assigned to m_noviceGuide by the scene builders. It starts
            // inactive, and so does its finger image.
            var guide = Go("NoviceGuide", hud, typeof(RectTransform), typeof(NoviceGuide));
            Go("finger", guide.transform, typeof(RectTransform), typeof(Image));
            guide.SetActive(false);
            // The gold counter's text lies one level deeper, under diaImage, next to the DiaSprite
            // image.
            var diamond = Go("Diamond", hud, typeof(RectTransform), typeof(CanvasGroup), typeof(DiamondLayer)).transform;
            Ui<Text>("diaNum", Go("diaImage", diamond, typeof(RectTransform)).transform);
            Ui<Image>("DiaSprite", diamond);
            return hud;
        }

        static Transform RevivePanel(Transform canvas)
        {
            // Both scenes use this panel. Its three buttons, timer, time background and heart are
            // shared, and each caller then adds and looks up its own texts under the returned
            // Transform.
            var revive = Go("RevivePanel", canvas, typeof(RectTransform), typeof(CanvasGroup)).transform;
            Btn("freeReviveBtn", revive);
            Btn("passBtn", revive);
            Btn("closeBtn", revive);
            Ui<Text>("timer", revive);
            Ui<Image>("timeBG", revive);
            Ui<Image>("heart", revive);
            revive.gameObject.AddComponent<TimerCtrl>();
            return revive;
        }

        // The skin screen under the start menu: three tabs over one scroll view, the unlock layer and its pop layer.
        static void Skins(Transform start)
        {
            // SkinManger, the toggle group and the scroll view all sit on SkinLayer, and every tab
            // toggle joins that one group.
            var layer = Go("SkinLayer", start, typeof(RectTransform), typeof(CanvasGroup), typeof(SkinManger));
            var sm = layer.GetComponent<SkinManger>();
            var group = layer.AddComponent<ToggleGroup>();
            foreach (var name in new[] { "passLevelToggle", "achievementToggle", "otherToggle" })
                Ui<Toggle>(name, layer.transform).group = group;
            // The level tab starts selected. Its content becomes both the scroll view's content
            // and m_levelContent, while the other two contents start hidden.
            layer.transform.Find("passLevelToggle").GetComponent<Toggle>().isOn = true;
            var view = Ui<ScrollRect>("SkinScrollView", layer.transform);
            sm.m_levelContent = view.content = Ui<RectTransform>("levelContent", view.transform);
            sm.m_achievementContent = Ui<RectTransform>("achievementContent", view.transform);
            sm.m_otherContent = Ui<RectTransform>("otherContent", view.transform);
            sm.m_achievementContent.gameObject.SetActive(false);
            sm.m_otherContent.gameObject.SetActive(false);
            sm.m_closeBtn = Btn("closeBtn", layer.transform);
            // Each skin tile is a RectTransform holding an "item" with SkinImgManger and the
            // "new", "mark" and "lock" images.
            sm.m_skinImg = Engine.BuildAsset(() =>
            {
                var tile = new GameObject("skinImg", typeof(RectTransform));
                var item = Go("item", tile.transform, typeof(RectTransform), typeof(Image), typeof(Button), typeof(SkinImgManger)).transform;
                foreach (var mark in new[] { "new", "mark", "lock" }) Ui<Image>(mark, item);
                return tile;
            });

            var unlock = Go("UnlockLayer", layer.transform, typeof(RectTransform), typeof(UnlockLayer));
            var ul = unlock.GetComponent<UnlockLayer>();
            ul.m_skinImgParent = Go("skin", unlock.transform, typeof(RectTransform)).transform;
            ul.m_skinName = Ui<Text>("name", unlock.transform);
            ul.m_skinText = Ui<Text>("text", unlock.transform);
            ul.m_skinTask = Ui<Text>("task", unlock.transform);
            ul.m_taskMark = Go("taskMark", unlock.transform, typeof(RectTransform), typeof(Image));
            ul.m_taskMark.SetActive(false);
            ul.m_closeBtn = Btn("closeBtn", unlock.transform);
            ul.m_buyBtn = Btn("buyBtn", unlock.transform);
            // The price text sits two levels under the buy button, at buyBtn/sprite/price.
            Ui<Text>("price", Go("sprite", ul.m_buyBtn.transform, typeof(RectTransform)).transform);
            ul.m_useBtn = Btn("useBtn", unlock.transform);
            ul.m_playBtn = Btn("playBtn", unlock.transform);

            // PopLayer is a child of UnlockLayer. Both are deactivated at the end of this method,
            // and the pop layer's extra close button sits under its "bg" child.
            var pop = Go("PopLayer", unlock.transform, typeof(RectTransform), typeof(PopLayer));
            Btn("closeBtn", Go("bg", pop.transform, typeof(RectTransform)).transform);
            pop.GetComponent<PopLayer>().m_playBtn = Btn("playBtn", pop.transform);
            pop.GetComponent<PopLayer>().m_videoBtn = Btn("videoBtn", pop.transform);
            ul.m_popLayer = pop;
            sm.m_unlockLayer = unlock;
            pop.SetActive(false);
            unlock.SetActive(false);
        }

        // ---- prefabs ----

        // A ring as modelled: four slots round the pole (front, right, back, left; the front one faces the
        // camera and the egg). Rings are spawned turned -90° about x, so a child at local (x, y, z) stands at
        // (x, z, -y) in the world. Under the ring a trigger (CliderListener) counts the egg falling through a gap.
        static readonly Vector3[] Slots = { new Vector3(0, 2.5f, 0), new Vector3(2.5f, 0, 0), new Vector3(0, -2.5f, 0), new Vector3(-2.5f, 0, 0) };

        /// <summary>
        /// A null slot name leaves a gap. For example, passing ("sector", "sector", null, "danger")
        /// builds sectors in the front and right slots, no back piece and danger on the left. The
        /// star and gem sit one unit further along local z than the right and front slots.
        /// </summary>
        static GameObject Ring(string name, string front, string right, string back, string left, bool star = false, bool gem = false)
            => Engine.BuildAsset(() =>
            {
                var ring = new GameObject(name);
                var slots = new[] { front, right, back, left };
                for (int i = 0; i < 4; i++) if (slots[i] != null) Piece(slots[i], ring.transform, Slots[i], new Vector3(2.4f, 2.4f, 0.5f));
                // Only the star's MeshCollider is made a trigger. The gem keeps its collider as
                // Piece created it.
                if (star) Piece("star", ring.transform, Slots[1] + new Vector3(0, 0, 1), Vector3.one * 0.6f, typeof(StarMove)).GetComponent<Collider>().isTrigger = true;
                if (gem) Piece("gem", ring.transform, Slots[0] + new Vector3(0, 0, 1), Vector3.one * 0.6f, typeof(GemMove));
                // The pass trigger lies at local z -1, on the opposite side of the ring from the
                // victory trigger's 0.6.
                Trigger("pass", ring.transform, -1f, 0.2f, typeof(CliderListener));
                return ring;
            });

        // The last ring of a level: whole, with the red packet's mark, and a "victory" trigger the landing egg touches.
        static GameObject Victory() => Engine.BuildAsset(() =>
        {
            var ring = new GameObject("victory");
            // All four slots are filled with sectors, so the victory ring has no gap.
            foreach (var at in Slots) Piece("sector", ring.transform, at, new Vector3(2.4f, 2.4f, 0.5f));
            Go("GameObject", ring.transform);
            // The victory trigger is tagged "victory" and is 0.6 thick, centred 0.6 along local z.
            Trigger("pass", ring.transform, 0.6f, 0.6f, typeof(CliderListener)).tag = "victory";
            return ring;
        });

        /// <summary>
        /// Every piece gets a MeshRenderer and a MeshCollider, plus any scripts passed in. The size
        /// is applied as local scale, not as a collider size.
        /// </summary>
        static GameObject Piece(string name, Transform ring, Vector3 at, Vector3 size, params Type[] more)
        {
            var piece = Go(name, ring, typeof(MeshRenderer), typeof(MeshCollider));
            foreach (var t in more) piece.AddComponent(t);
            piece.transform.localPosition = at;
            piece.transform.localScale = size;
            return piece;
        }

        /// <summary>
        /// The trigger box is 8×8 across and thin along local z, placed at the given local z
        /// height.
        /// </summary>
        static GameObject Trigger(string name, Transform ring, float height, float thickness, Type script)
        {
            var go = Go(name, ring, typeof(BoxCollider), script);
            go.transform.localPosition = new Vector3(0, 0, height);
            var box = go.GetComponent<BoxCollider>();
            box.size = new Vector3(8, 8, thickness);
            box.isTrigger = true;
            return go;
        }

        // A cylinder holds seven rings; its move sign, half way down, sends the other cylinder below it.
        static GameObject Cylinder() => Engine.BuildAsset(() =>
        {
            var cylinder = new GameObject("Cylinder");
            Go("cylinder01", cylinder.transform, typeof(MeshRenderer));
            // The sign is made a child of the cylinder and then placed at local y 14.
            Sign(cylinder.transform);
            return cylinder;
        });

        /// <summary>
        /// Trigger first places the sign at the origin, and the next lines move it to y 14. The
        /// -90° turn about x maps the box's local z onto the parent's +y, so the thin side lies
        /// vertical and the 8×8 face lies flat.
        /// </summary>
        static GameObject Sign(Transform cylinder)
        {
            var sign = Trigger("moveSign", cylinder, 0f, 0.2f, typeof(MoveSign));
            sign.transform.localPosition = new Vector3(0, 14, 0);
            sign.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            return sign;
        }

        static GameObject Skin(int id) => Engine.BuildAsset(() =>
        {
            var skin = new GameObject("skin" + id);
            // The egg is tagged "Egg" and starts at (0, 30, -2.5), with a 0.4-radius sphere
            // collider that EggMove also receives.
            var egg = Go("Egg", skin.transform, typeof(SphereCollider), typeof(Rigidbody), typeof(EggMove));
            egg.tag = "Egg";
            egg.transform.localPosition = new Vector3(0, 30, -2.5f);
            var move = egg.GetComponent<EggMove>();
            move.m_eggCollider = egg.GetComponent<SphereCollider>();
            egg.GetComponent<SphereCollider>().radius = 0.4f;
            move.m_strengthPS = Go("strength", egg.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            return skin;
        });

        static GameObject Flutter() => Engine.BuildAsset(() => new GameObject("flutter", typeof(RectTransform), typeof(Text)));

        // ---- helpers ----

        static GameObject Go(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name, components);
            // When the parent is null, the object stays at the scene root.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// The object is created with a RectTransform and T, and the method returns the T
        /// component.
        /// </summary>
        static T Ui<T>(string name, Transform parent) where T : Component
            => (T)(object)Go(name, parent, typeof(RectTransform), typeof(T)).GetComponent(typeof(T));

        /// <summary>
        /// Each button has an Image and a Button on one object with a RectTransform, and the Button
        /// is returned.
        /// </summary>
        static Button Btn(string name, Transform parent) => Go(name, parent, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();

        // An inspector value of a private [SerializeField] field.
        static void Set(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
