// The maze game (IXBEDOR) as the player builds it from its bundle "ixbedor.unity3d": the menu scene
// "Menu" (the UI manager with the prefab holder, kept across scenes, the sound manager and its ADManager) and the level
// scenes "0".."148", all one maze: path tiles (Script, painted child mesh) and walls under GameManager,
// the floor, the camera rig and the ball's start. Which levels have steps, monsters or a countdown is the
// data's and the code's (LevelCount.txt, curLevel % 6).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class IXBEDOR
    {
        const string Bundle = "ixbedor.unity3d";
        // The maze: '.' a path tile, '#' a wall; rows run from z = 5 down to z = -1, columns from x = -1 to 5.
        // The ball starts at x 0, z 0 (lower left); up, right, down and left paint all 16 tiles.
        static readonly string[] Maze = { "#######", "#.....#", "#.###.#", "#.###.#", "#.###.#", "#.....#", "#######" };

        public static void Register()
        {
            SceneManager.Register("Menu", -1, BuildMenu, Bundle);
            for (int i = 0; i <= 148; i++) SceneManager.Register(i.ToString(), -1, BuildLevel, Bundle);
        }

        static GameObject Asset(string name, params string[] children) => Engine.BuildAsset(() =>
        {
            var go = new GameObject(name);
            foreach (var c in children) new GameObject(c, typeof(MeshRenderer)).transform.SetParent(go.transform);
            return go;
        });

        static void BuildMenu()
        {
            var ui = new GameObject("UIManager");
            ui.AddComponent<UIManager_IXBEDOR>();
            ui.AddComponent<ControlManager_IXBEDOR>();
            var prefabs = ui.AddComponent<PrefabManager_IXBEDOR>();
            var skins = new List<GameObject>();
            var tails = new List<GameObject>();
            for (int i = 0; i < GameManager_IXBEDOR.intSkinTotal; i++)
            {
                skins.Add(Asset("skin" + i, "mesh", "mesh (1)"));
                tails.Add(Asset("tail" + i, "tuowei", "di"));
            }
            prefabs.ballSkinModel = skins.ToArray();
            prefabs.ballTails = tails.ToArray();
            prefabs.DiamondEff = Asset("DiamondEff");
            prefabs.ResultEff = Asset("ResultEff");
            prefabs.DiamondContainer = Asset("DiamondContainer");
            prefabs.monsterPrefab = Engine.BuildAsset(() => new GameObject("Monster", typeof(NavMeshAgent), typeof(Enemy_IXBEDOR)));
            prefabs.spotLightPreb = Asset("Spot Light");
            prefabs.diamondPrefab = Asset("diamond", "mesh");
            prefabs.liHuaPreb = Asset("lihua");
            prefabs.bombPrefab = Asset("bomb");
            prefabs.ballBombPrefab = Asset("ballBomb");
            prefabs.floorMat = new[] { new Material((Shader)null) { name = "floor" } };

            var sound = new GameObject("SoundManager").AddComponent<SoundManager_IXBEDOR>();
            var sounds = new List<Sound>();
            foreach (var name in new[] { "Btn", "Bgm", "PlayLiHua", "Explotion", "ColorIng", "EatDiamondIXBEDOR", "Revive" })
                sounds.Add(new Sound { name = name, clip = new AudioClip { name = name }, volume = 1f, pitch = 1f, loop = name == "Bgm" });
            sound.sounds = sounds.ToArray();
            new GameObject("ADManager", typeof(ADManager));
        }

        static void BuildLevel()
        {
            var manager = new GameObject("GameManager");
            var tiles = new List<Script>();
            for (int row = 0; row < Maze.Length; row++)
                for (int col = 0; col < Maze[row].Length; col++)
                {
                    var pos = new Vector3(col - 1, 0, Maze.Length - 2 - row);
                    if (Maze[row][col] == '#')
                    {
                        var wall = new GameObject("Cube", typeof(MeshRenderer), typeof(BoxCollider));
                        wall.transform.SetParent(manager.transform);
                        wall.transform.position = pos;
                        continue;
                    }
                    var tile = new GameObject("Path");
                    tile.transform.SetParent(manager.transform);
                    tile.transform.position = pos;
                    new GameObject("Cube", typeof(MeshRenderer)).transform.SetParent(tile.transform, false);
                    tiles.Add(tile.AddComponent<Script>());
                }
            manager.AddComponent<GameManager_IXBEDOR>().Gobj = tiles;

            var stage = new GameObject("GameObject");
            new GameObject("Stage", typeof(MeshRenderer)).transform.SetParent(stage.transform);
            var cameraParent = new GameObject("CameraParent");
            new GameObject("Main Camera", typeof(Camera)).transform.SetParent(cameraParent.transform);
            new GameObject("Ball");
        }
    }
}
