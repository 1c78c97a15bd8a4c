// SaveBall's scenes, from the bundle saveball.unity3d: "StartScene" (UIManager and the sound object) and
// the level scenes "Level1".."Level100" (one setup for every number) with the objects MoveScript,
// TriggerBall and DiamondCollider find. The effects they load ("bao", "CRA/...") are art: blank placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class SaveBall
    {
        const string Bundle = "saveball.unity3d";

        public static void Register()
        {
            SceneManager.Register("StartScene", -1, () =>
            {
                new GameObject("UIManager", typeof(UIManager));
                var audio = new GameObject("SaveBallAudio");
                foreach (var n in new[] { "AudioSpeed", "AudioColor", "AudioBut", "AudioSmash", "AudioDiamond" })
                    Child(audio, n).AddComponent<AudioSource>();
                audio.AddComponent<SaveBallAudio>();
            }, Bundle);
            for (int i = 1; i <= FightUI.maxLevel; i++)
            {
                string name = "Level" + i;
                SceneManager.Register(name, -1, () => Level(name), Bundle);
            }
        }

        // The road runs along z from Start (0) to Finish (20); a wall (tag Enemy) stands to the right of it at
        // z 12, diamonds (tag Zuanshi) lie on the middle line.
        static void Level(string name)
        {
            var level = new GameObject(name);
            var road = Child(level, "Platfrom");
            road.AddComponent<MeshRenderer>();
            var roadBox = road.AddComponent<BoxCollider>();
            roadBox.center = new Vector3(0, -1, 10);
            roadBox.size = new Vector3(10, 1, 40);
            new GameObject("Start");
            var finish = new GameObject("Finish");
            finish.transform.position = new Vector3(0, 0, 20);
            finish.AddComponent<BoxCollider>();
            new GameObject("suduxian");
            new GameObject("LevelNo").AddComponent<TextMesh>();

            var cameraParent = new GameObject("Camera Parent");
            cameraParent.transform.position = new Vector3(0, 0, -10.57f);
            var camera = Child(cameraParent, "Main Camera");
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, 15, 6);
            camera.transform.localEulerAngles = new Vector3(60, 0, 0);
            camera.AddComponent<Camera>();
            camera.AddComponent<Animator>();

            var wall = new GameObject("Wall") { tag = "Enemy" };
            wall.transform.position = new Vector3(3, 0, 12);
            wall.AddComponent<BoxCollider>();
            for (int z = 4; z <= 8; z += 2)
            {
                var diamond = new GameObject("Diamond") { tag = "Zuanshi" };
                diamond.transform.position = new Vector3(0, 0, z);
                diamond.AddComponent<SphereCollider>();
                diamond.AddComponent<DiamondCollider>();
            }

            // The ball: its pickup collider "box" and the sphere with its trail, shatter pieces and skins.
            var cra = new GameObject("CRA");
            cra.AddComponent<Rigidbody>().isKinematic = true;
            var sphere = Child(cra, "Sphere");
            sphere.AddComponent<CapsuleCollider>().isTrigger = true;
            Child(sphere, "Trails");
            var pieces = Child(sphere, "posui");
            pieces.AddComponent<Animation>();
            Child(pieces, "piece").AddComponent<MeshRenderer>();
            var skins = Child(sphere, "pifu");
            for (int i = 0; i < 6; i++) Child(skins, "skin" + i).AddComponent<MeshRenderer>();
            sphere.AddComponent<TriggerBall>();
            var box = Child(cra, "box");
            box.AddComponent<CapsuleCollider>().isTrigger = true;
            Child(box, "xifu").SetActive(false);
            cra.AddComponent<MoveScript>();
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
