// HitBall's scene "MainScene" in the bundle hitball.unity3d, as the player builds it: the camera and the
// cannon it shoots from, the level (ball count, glass targets, TNT crates), the background music and the
// canvas with the panels ButtonCanvas, PropManager, SkinManager_HitBall and HitBallLang look up.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class HitBall
    {
        /// <summary>
        /// This count sizes the ball materials, both sprite arrays and the skin items item0 to
        /// item2.
        /// </summary>
        const int Skins = 3;

        public static void Register()
        {
            // The scene is built only when "MainScene" is loaded from the hitball.unity3d bundle.
            SceneManager.Register("MainScene", -1, Build, "hitball.unity3d");
        }

        /// <summary>
        /// The path is walked one name at a time, reusing an existing child of that name and
        /// creating any missing one. Components go only on the last object. For example,
        /// "HUD/ballText" creates HUD, and a later "HUD/TimerPanel" reuses that same HUD.
        /// </summary>
        static GameObject Child(GameObject parent, string path, params Type[] components)
        {
            var go = parent;
            foreach (var name in path.Split('/'))
            {
                var t = go.transform.Find(name);
                if (t == null)
                {
                    t = new GameObject(name).transform;
                    t.SetParent(go.transform, false);
                }
                go = t.gameObject;
            }
            // Each call adds its components again, so two calls with the same path and a component
            // type put two of that component on the object.
            foreach (var c in components) go.AddComponent(c);
            return go;
        }

        static GameObject Block(GameObject level, string name, Vector3 position, Vector3 scale)
        {
            var go = Child(level, name, typeof(BoxCollider));
            // The world position is set after parenting, so the given position is where the block
            // ends up whatever Level's transform is.
            go.transform.position = position;
            go.transform.localScale = scale;
            return go;
        }

        static Sprite[] SkinSprites()
        {
            // Each call makes a new array named skin0 to skin2, so PropManager and
            // SkinManager_HitBall do not share one.
            var sprites = new Sprite[Skins];
            for (int i = 0; i < Skins; i++) sprites[i] = new Sprite { name = "skin" + i };
            return sprites;
        }

        static void Build()
        {
            // The ball and the glass piece are built as assets, which the cannon and each
            // GlassPieces copy from.
            var ball = Engine.BuildAsset(() =>
            {
                var go = new GameObject("Ball", typeof(SphereCollider), typeof(Rigidbody), typeof(MeshRenderer)) { tag = "Ball" };
                go.transform.localScale = Vector3.one * 0.5f;
                return go;
            });
            var piece = Engine.BuildAsset(() => new GameObject("GlassPiece", typeof(BoxCollider), typeof(Rigidbody), typeof(GlassPieceShrink)));

            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 1, -10);

            var level = new GameObject("Level", typeof(NoOfBalls));
            // Glass0 in the middle, Glass1 beside the TNT, Glass2 farther than 10 from it.
            var glass = new[] { new Vector3(0, 1, 0), new Vector3(2.5f, 4, 0), new Vector3(-3, -1, 12) };
            // Measured from the TNT at (0, 4, 0), Glass1 is 2.5 away and Glass2 is √178, about
            // 13.3, away.
            for (int i = 0; i < glass.Length; i++)
            {
                var g = Block(level, "Glass" + i, glass[i], new Vector3(2, 2, 0.5f));
                // The kinematic Rigidbody keeps a glass pane fixed in place while it still carries
                // a body.
                g.AddComponent<Rigidbody>().isKinematic = true;
                g.AddComponent<GlassPieces>().piece = piece;
            }
            Block(level, "TNT", new Vector3(0, 4, 0), Vector3.one * 1.5f).AddComponent<TNT>();
            // TNTctrl is a separate block 3 to the left of the TNT, at the same height.
            Block(level, "TNTctrl", new Vector3(-3, 4, 0), Vector3.one * 1.5f).AddComponent<TNTctrl>();

            var music = new GameObject("BGMusic", typeof(AudioSource), typeof(BGMusic)).GetComponent<AudioSource>();
            music.clip = new AudioClip { name = "bgm" };
            music.loop = true;

            var canvasGo = new GameObject("ButtonCanvas", typeof(Canvas));
            var cannon = new GameObject("Cannon").AddComponent<CannonController>();
            // The cannon sits at the camera's position, (0, 1, -10), so shots leave from the
            // viewpoint.
            cannon.transform.position = new Vector3(0, 1, -10);
            cannon.ball = ball;
            // The ball counter is created under HUD here, which makes HUD before the later HUD
            // panels reuse it.
            cannon.ballsText = Child(canvasGo, "HUD/ballText", typeof(Text)).GetComponent<Text>();

            var canvas = canvasGo.AddComponent<ButtonCanvas>();
            canvas.cannon = cannon;
            canvas.ballSkins = new Material[Skins];
            // The skin materials are named ball0 to ball2 and have no shader.
            for (int i = 0; i < Skins; i++) canvas.ballSkins[i] = new Material((Shader)null) { name = "ball" + i };

            // Menu
            canvas.menuPanel = Child(canvasGo, "MenuPanel");
            Child(canvasGo, "MenuPanel/Title", typeof(Image));
            Child(canvasGo, "MenuPanel/Play", typeof(Button)).GetComponent<Button>().onClick.AddListener(canvas.playBtnClick);
            Child(canvasGo, "MenuPanel/Play/image", typeof(Image));
            // The skin button is kept in a variable, and its listener is added once the skin panel
            // is built.
            var skinBtn = Child(canvasGo, "MenuPanel/skinBtn", typeof(Image), typeof(Button)).GetComponent<Button>();

            // Win and lose
            canvas.winPanel = Child(canvasGo, "WinPanel");
            Child(canvasGo, "WinPanel/Image", typeof(Image));
            // The win panel's next button calls retryBtnClick, the same handler as the lose
            // panel's retry.
            Child(canvasGo, "WinPanel/nextLevel", typeof(Button)).GetComponent<Button>().onClick.AddListener(canvas.retryBtnClick);
            Child(canvasGo, "WinPanel/nextLevel/Image (1)", typeof(Image));
            Child(canvasGo, "WinPanel/homeBtn111", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(canvas.homeBtnClick);
            canvas.losePanel = Child(canvasGo, "LosePanel");
            Child(canvasGo, "LosePanel/Image", typeof(Image));
            Child(canvasGo, "LosePanel/btnRetry", typeof(Button)).GetComponent<Button>().onClick.AddListener(canvas.retryBtnClick);
            Child(canvasGo, "LosePanel/btnRetry/Image", typeof(Image));
            Child(canvasGo, "LosePanel/homeBtn123", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(canvas.homeBtnClick);

            // HUD: revive offer, boss mark, the extra-balls panel
            canvas.timerPanel = Child(canvasGo, "HUD/TimerPanel");
            Child(canvasGo, "HUD/TimerPanel/ReviveBtn", typeof(Button)).GetComponent<Button>().onClick.AddListener(canvas.reviveBtnClick);
            Child(canvasGo, "HUD/TimerPanel/ReviveBtn/Image", typeof(Image));
            // On the revive offer, Passbtn goes straight to PostLose.
            Child(canvasGo, "HUD/TimerPanel/Passbtn", typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(canvas.PostLose);
            // The boss mark starts hidden.
            Child(canvasGo, "HUD/BossLevel", typeof(Image)).SetActive(false);
            canvas.propPanel = Child(canvasGo, "HUD/propPanel");
            Child(canvasGo, "HUD/propPanel/Image", typeof(Image));
            // This path creates videoBtn with no components. The later call for
            // "HUD/propPanel/videoBtn" finds it and only adds the Button.
            Child(canvasGo, "HUD/propPanel/videoBtn/Image/Image", typeof(Image));
            Child(canvasGo, "HUD/propPanel/skinRoot/Text", typeof(Text));
            var prop = canvas.propPanel.AddComponent<PropManager>();
            prop.player = cannon;
            prop.star = Child(canvasGo, "HUD/propPanel/star", typeof(Image)).GetComponent<Image>();
            prop.skin = Child(canvasGo, "HUD/propPanel/skinRoot/skin", typeof(Image)).GetComponent<Image>();
            // PropManager gets the buttons as Button components, while btnUse and btnVideo on the
            // skin panel are given as GameObjects.
            prop.videoBtn = Child(canvasGo, "HUD/propPanel/videoBtn", typeof(Button)).GetComponent<Button>();
            prop.skipBtn = Child(canvasGo, "HUD/propPanel/skipBtn", typeof(Image), typeof(Button)).GetComponent<Button>();
            prop.skinSprites = SkinSprites();

            // Skins: item0..2, each with its skin image, "new" tip, lock mask and selection mark
            canvas.skinPanel = Child(canvasGo, "skinPanel");
            Child(canvasGo, "skinPanel/bg/title", typeof(Image));
            var skins = canvas.skinPanel.AddComponent<SkinManager_HitBall>();
            skins.btnCanvas = canvas;
            skins.btnUse = Child(canvasGo, "skinPanel/bg/btnUse", typeof(Button));
            Child(canvasGo, "skinPanel/bg/btnUse/Image", typeof(Image));
            skins.btnVideo = Child(canvasGo, "skinPanel/bg/btnVideo", typeof(Button));
            Child(canvasGo, "skinPanel/bg/btnVideo/Image", typeof(Image));
            skins.Yinsi = Child(canvasGo, "skinPanel/bg/Yinsi", typeof(Button)).GetComponent<Button>();
            Child(canvasGo, "skinPanel/bg/homeBtn", typeof(Button)).GetComponent<Button>().onClick.AddListener(skins.homeBtnClick);
            skins.skinSprites = SkinSprites();
            for (int i = 0; i < Skins; i++)
            {
                // Each item's SkinItem_HitBall takes its index from the loop, 0 to 2. It has a
                // hidden skin image and empty tip, mask and select objects.
                var item = Child(canvasGo, "skinPanel/bg/item" + i, typeof(Button));
                item.AddComponent<SkinItem_HitBall>().index = i;
                Child(item, "skin", typeof(Image)).SetActive(false);
                Child(item, "tip");
                Child(item, "mask");
                Child(item, "select");
            }
            skinBtn.onClick.AddListener(() => canvas.skinPanel.SetActive(true));

            // HitBallLang is added once every panel and label is in place under the canvas.
            canvasGo.AddComponent<HitBallLang>();
            // The five panels are switched off last, after all their children and components are
            // attached, and only the menu panel stays active.
            foreach (var panel in new[] { canvas.winPanel, canvas.losePanel, canvas.timerPanel, canvas.propPanel, canvas.skinPanel })
                panel.SetActive(false);
        }
    }
}
