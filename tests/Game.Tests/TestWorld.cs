using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // A fresh engine world with HOME in a temporary folder, so nothing is written into the checkout.
    // The engine logs and swallows exceptions thrown in game messages and coroutines, as Unity does: a test fails on them.
    public abstract class TestWorld : IDisposable
    {
        protected readonly string Home;
        protected readonly StringWriter Log = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected TestWorld()
        {
            // A new folder for each test, so saves never carry from one test to the next.
            Home = Path.Combine(Path.GetTempPath(), "gladiator-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            // The options and profile files land under this folder, as OptionsTests checks.
            Environment.SetEnvironmentVariable("HOME", Home);
            EngineHost.Reset();
            // Console output is captured so Dispose can look for logged exceptions.
            Console.SetOut(Log);
            Seed(1);
        }

        // The engine's and the game's own dice (RandomNumber is seeded from the clock) fixed, so a run replays the same.
        protected static void Seed(int seed)
        {
            UnityEngine.Random.InitState(seed);
            // RandomNumber keeps its generator in the private static field Rng, replaced here by
            // reflection. Renaming that field breaks every test.
            typeof(RandomNumber).GetField("Rng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Random(seed));
        }

        // Boots through the player's scene registration, as `dotnet run --project player` does, up to the main menu.
        protected static void BootToMenu()
        {
            UIMainMenu.IsFirstTimeBoot = true;
            BootScenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
            // Four seconds of frames carry the splash through to the main menu.
            RunSeconds(4f);
        }

        protected static void RunFrames(int count, float step = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
            {
                EngineHost.Frame(step);
            }
        }

        protected static void RunSeconds(float seconds, float step = 1f / 60f)
        {
            // Rounded up, so a span that is not a whole number of frames runs one frame extra
            // rather than one short.
            RunFrames((int)Math.Ceiling(seconds / step), step);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Console.SetOut(console);
            // A folder that cannot be deleted does not fail the test. The exception check below
            // still runs.
            try { Directory.Delete(Home, true); } catch (IOException) { }
            // Checked last, so the console is already restored and the folder removed when it
            // fails.
            Xunit.Assert.DoesNotContain("Exception: ", Log.ToString());
        }
    }
}
