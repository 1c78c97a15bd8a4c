// Each test runs in a fresh player: the game, the stand-ins and the host are loaded anew into their own
// load context, so no static state (singletons, events, PlayerPrefs cache) carries over from another test,
// and PlayerPrefs live in a new folder.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Sandbox
    {
        static readonly string[] Own = { "Game", "Stubs", "Host", "Game.Tests", "LitJson" };

        sealed class Context : AssemblyLoadContext
        {
            public Context() : base(isCollectible: true) { }
            protected override Assembly Load(AssemblyName name)
                => Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }

        /// <summary>Runs the body (a lambda that captures nothing) in a fresh player.</summary>
        public static void Run(Action body)
        {
            string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", data);
            var context = new Context();
            try
            {
                var asm = context.LoadFromAssemblyName(new AssemblyName("Game.Tests"));
                var method = (MethodInfo)asm.ManifestModule.ResolveMethod(body.Method.MetadataToken);
                object target = method.IsStatic ? null : Activator.CreateInstance(method.DeclaringType, true);
                method.Invoke(target, null);
            }
            catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
            finally
            {
                context.Unload();
                Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
                try { Directory.Delete(data, true); } catch (IOException) { }
            }
        }
    }
}
