// FallBall's scenes, in the bundle fallball.unity3d: "Menu" (the sound manager and the menu object, which adds
// the game's screens itself) and the level scenes "Level1".."Level200" that the menu loads by the saved
// "WinTime". Every level has the same layout: the player's cannon at the origin shooting along +z, and two
// towers 100 apart (a bullet lives 3 s, 90 units, so it never reaches the next one). A tower is a stack of
// obstacles, one a unit, with a diamond on top (the treasure on the last tower); raised, its lowest obstacle
// meets the shots, and it sinks a unit a hit. The first tower is tall enough (29 obstacles) for the shots to
// fill the super-bullet bar. A ring around each tower turns one stop block about it at 30 degrees a second:
// it crosses the line of fire about 7.3 to 8.7 s after the level loads, and every 12 s after.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class FallBall
    {
        const string Bundle = "fallball.unity3d";
        static readonly int[] Obstacles = { 29, 3 };
        const float Spacing = 100f, ShotHeight = 1f;

        static readonly string[] Sounds = { "BG", "Diamond", "shotLong", "shotShort", "FullCd", "BulletFire", "BingDongJianSu", "Fail", "CaiDai", "XiangZi", "Win", "Revive" };

        public static void Register()
        {
            SceneManager.Register("Menu", -1, () =>
            {
                var sound = new GameObject("AudioManager").AddComponent<SoundManager>();
                sound.sounds = System.Array.ConvertAll(Sounds, n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1, pitch = 1, loop = n == "BG" });
                new GameObject("MainUI_FallBall", typeof(MainUI_FallBall));
            }, Bundle);
            for (int n = 1; n <= 200; n++) SceneManager.Register("Level" + n, -1, BuildLevel, Bundle);
        }

        static void BuildLevel()
        {
            var manager = new GameObject("GameManager").AddComponent<GameManager>();
            manager.RedYelloBox = Asset("RedYelloBox", g => g.AddComponent<TreasureEffect>().meshesh = new GameObject[0]);
            var prefabs = new GameObject("PrefabManager").AddComponent<PrefabManagerFall>();
            prefabs.xuli = Asset("xuli");
            prefabs.chongjiPrefab = Asset("chongji");
            prefabs.suoEffect = Asset("suoEffect");
            prefabs.daJiEffect = Asset("daJiEffect");
            prefabs.yanhuaEffect = Asset("yanhuaEffect");
            prefabs.xiaXueEffect = Asset("xiaXueEffect");
            prefabs.bingShuangEffect = Asset("bingShuangEffect");

            new GameObject("Main Camera", typeof(Camera));
            new GameObject("DouDongCamera", typeof(Camera));
            new GameObject("Cube");
            var canvas = new GameObject("UICanvas", typeof(Canvas));
            var boss = Child(canvas, "Boss", Vector3.zero);
            boss.AddComponent<Text>();
            var counter = Child(Child(canvas, "ObstacleCounter", Vector3.zero), "Text", Vector3.zero).AddComponent<Text>();
            var timeImage = Child(canvas, "TimeImage", Vector3.zero).AddComponent<Image>();

            var player = new GameObject("Player");
            var control = player.AddComponent<PlayerController>();
            control.movePlayer = player.AddComponent<MovePlayer>();
            Child(player, "Canvas", Vector3.zero);
            control.Player = player.transform;
            control.ShootPosition = Child(player, "ShootPosition", new Vector3(0, ShotHeight, 1)).transform;
            control.xuliPosition = Child(player, "xuliPosition", new Vector3(0, ShotHeight, 1)).transform;
            control.BulletPrefab = Asset("Bullet", Bullet);
            control.superBulletPrefab = Asset("SuperBullet", Bullet);
            control.jianshePrefab = Asset("jianshe", g => g.AddComponent<ParticleSystem>());
            control.force = 30;
            control.CurrentObstacleToDestroytext = counter;
            control.BossLevel = boss;
            control.TimeImage = timeImage;

            var level = new GameObject("Level").AddComponent<LevelScript>();
            level.playerControl = control;
            level.FinalColor = Color.red;
            level.Towers = new GameObject[2];
            level.RotatingRings = new GameObject[2];
            level.ringMaterials = new MeshRenderer[2];
            level.Positions = new[] { new GameObject("Way0").transform, new GameObject("Way1").transform };
            level.Positions[0].position = new Vector3(0, 0, Spacing / 2);
            level.Positions[1].position = new Vector3(0, 0, Spacing);
            for (int k = 0; k < 2; k++)
            {
                var station = new GameObject("Station" + k);
                station.transform.position = new Vector3(0, 0, Spacing * k + 10);
                // Raised by its child count - 1 from y 0.5, the tower puts child 0 at the shot height.
                var tower = level.Towers[k] = Child(station, "Tower", new Vector3(0, 0.5f, 0));
                float lowest = ShotHeight - 0.5f - Obstacles[k];
                for (int j = 0; j < Obstacles[k]; j++) Block(tower, "Obstacle", lowest + j, 3);
                var top = Block(tower, k == 0 ? "Diamond" : "Treasure", lowest + Obstacles[k], k == 0 ? 1 : 2);
                if (k == 1)
                {
                    var treasure = level.TreasureScript = top.AddComponent<Treasure>();
                    treasure.TreasureHealth = 2;
                    treasure.DiamondObj = Child(top, "Diamonds", Vector3.zero);
                    treasure.DiamondObj2 = Child(top, "Coins", Vector3.zero);
                    treasure.TrunkDoor = Child(top, "TrunkDoor", Vector3.zero);
                }

                var ring = level.RotatingRings[k] = Child(station, "Ring", Vector3.zero);
                var turn = ring.AddComponent<RotateScript>();
                turn.Type = RoataionType.JustRotation;
                turn.Speed = new Vector3(0, 30, 0);
                var mesh = level.ringMaterials[k] = Child(ring, "RingMesh", Vector3.zero).AddComponent<MeshRenderer>();
                mesh.materials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
                var group = Child(Child(ring, "Stops", Vector3.zero), "StopGroup", Vector3.zero);
                group.transform.localEulerAngles = new Vector3(0, 120, 0);
                var stop = Child(group, "Stop", new Vector3(0, ShotHeight, -2.5f));
                stop.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1, 1);
                stop.AddComponent<MeshRenderer>();
            }
        }

        static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        // A piece of a tower: a trigger one unit high (a bit less, so a shot touches one piece) and width wide.
        static GameObject Block(GameObject tower, string name, float y, float width)
        {
            var go = Child(tower, name, new Vector3(0, y, 0));
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(width, 0.9f, width);
            go.AddComponent<MeshRenderer>();
            return go;
        }

        static void Bullet(GameObject go)
        {
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<SphereCollider>().radius = 0.2f;
            go.AddComponent<BulletScript>();
        }

        // An inspector prefab: built outside the scene, copied by Instantiate.
        static GameObject Asset(string name, System.Action<GameObject> setup = null)
            => Engine.BuildAsset(() => { var go = new GameObject(name); setup?.Invoke(go); return go; });
    }
}
