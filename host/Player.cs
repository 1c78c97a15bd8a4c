// What the Unity player does before the first frame: it knows every scene, prefab and bundle of the build
// (the registrations in Scenes/), loads the first scene and runs its first frame.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Player
    {
        public const string FirstScene = "Game/MainScene/AllGaneMainScene";

        /// <summary>Registers every scene and prefab: each class in Host.Scenes with a static Register().</summary>
        public static void RegisterAll()
        {
            foreach (var t in typeof(Player).Assembly.GetTypes().Where(t => t.Namespace == "Host.Scenes").OrderBy(t => t.Name))
                t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes)?.Invoke(null, null);
        }

        public static void Boot()
        {
            RegisterAll();
            SceneManager.Load(FirstScene);
            Engine.Frame();
        }
    }
}
