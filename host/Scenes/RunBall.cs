// RunBall (game 6) as the player builds it: its scene, the hub scene it returns to, the ball and track
// prefabs with the children, components, names and layers InitGame, Car, My and Player look up, and the
// two sounds it loads untyped. Balloons (Export/qiqiu6), the blast (Export/boom), materials and textures
// are art: blank placeholders.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class RunBall
    {
        public static void Register()
        {
            SceneManager.Register("Game/RunBall/MainScene", 6, () =>
            {
                new GameObject("Main Camera", typeof(Camera));
                new GameObject("planeParent");
                Child(new GameObject("Camera"), "BG", typeof(SpriteRenderer));
                new GameObject("ADManager", typeof(ADManager));
                var game = new GameObject("InitGame", typeof(AudioSource));
                game.AddComponent<InitGame>().audios = new[] { Clip("menu"), Clip("run1"), Clip("run2") };
            });
            // Where InitGame's BackMenu goes: the hub's scene under its other name.
            SceneManager.Register("Game/MainScene/MainScene", 1, () =>
            {
                new GameObject("MainSceneUI", typeof(MainSceneUI));
                new GameObject("ADManager", typeof(ADManager));
                new GameObject("PayManager", typeof(PayManager));
                new GameObject("ExitScript", typeof(ExitScript));
                new GameObject("MainSetSceneID", typeof(MainSetSceneID));
            });
            Resources.Register("Sound/speed", () => Clip("speed"));
            Resources.Register("Sound/hit", () => Clip("hit"));

            Resources.RegisterPrefab("Export/Car", () =>
            {
                var car = Ball("Car");
                var effect = Child(car.transform.Find("GameObject").gameObject, "Effect");
                Child(effect, "Effect", typeof(MeshRenderer));
                return car;
            });
            Resources.RegisterPrefab("Export/OtherCar", () => Ball("OtherCar"));
            // The two plain start segments: the root is the path point.
            Resources.RegisterPrefab("Export/Plane", () =>
            {
                var plane = new GameObject("Plane");
                Road(plane);
                return plane;
            });
            for (int i = 1; i <= 19; i++)
            {
                int n = i;
                Resources.RegisterPrefab("Export/Plane" + n, () => Segment(n));
            }
        }

        static AudioClip Clip(string name) => new AudioClip { name = name };

        static GameObject Child(GameObject parent, string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // A ball: a trigger sphere with a kinematic body on the root (the root follows the path), "GameObject"
        // (moved sideways) and its "Sphere" (the skin, which rolls and jumps).
        static GameObject Ball(string name)
        {
            var ball = new GameObject(name, typeof(SphereCollider));
            ball.GetComponent<SphereCollider>().isTrigger = true;
            ball.AddComponent<Rigidbody>().isKinematic = true;
            Child(Child(ball, "GameObject"), "Sphere", typeof(MeshRenderer));
            return ball;
        }

        // The road piece "Plane": 63 long, 7 wide; its collider's height is how far ahead rivals look for boxes.
        static GameObject Road(GameObject segment)
        {
            var road = Child(segment, "Plane", typeof(MeshRenderer));
            var box = road.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(7, 20, 63);
            return road;
        }

        static void Pad(GameObject road, string name, float x)
        {
            var pad = Child(road, name, typeof(BoxCollider));
            pad.GetComponent<BoxCollider>().isTrigger = true;
            pad.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
            pad.transform.localPosition = new Vector3(x, 0, -15);
        }

        // Segment PlaneN: the road, its pads (Speed and NoSpeed in Plane1, Jump in Plane3), and the box
        // group by the name My and CubeMove move (Cube2 in Plane2, Cube5 in 10/14/18/19, Cube6 in 15-17, else
        // Cube1). The boxes stand in the side lanes, on layer 8, where the rivals' probes look.
        static GameObject Segment(int n)
        {
            var segment = new GameObject("Plane" + n);
            var road = Road(segment);
            if (n == 1)
            {
                Pad(road, "Speed", 0);
                Pad(road, "NoSpeed", -2.5f);
            }
            if (n == 3) Pad(road, "Jump", 0);
            string group = n == 2 ? "Cube2" : n == 10 || n == 14 || n >= 18 ? "Cube5" : n >= 15 ? "Cube6" : "Cube1";
            var cubes = Child(segment, group);
            float[] lanes = n >= 15 && n <= 17 ? new[] { -2.5f, 2.5f, 2.5f } : new[] { -2.5f, 2.5f };
            for (int i = 0; i < lanes.Length; i++)
            {
                var cube = Child(cubes, "Cube", typeof(MeshRenderer), typeof(BoxCollider));
                cube.layer = 8;
                cube.GetComponent<BoxCollider>().isTrigger = true;
                cube.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1, 4);
                cube.transform.localPosition = new Vector3(lanes[i], 0.5f, 10 + 8 * i);
            }
            return segment;
        }
    }
}
