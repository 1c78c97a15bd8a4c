// The program's start: the Unity player loads the hub scene, then typed commands drive it (see Commands).
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Player.Boot();
            var commands = new Commands(Console.Out);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
                commands.Run(line);
        }
    }
}
