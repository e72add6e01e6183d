using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Models;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A fresh game for one test, as a new process would have it: the game's singletons and the
    /// stand-ins' state dropped, an empty persistent folder, the Player's scenes registered. The
    /// test drives it with the Player's own commands, from the repository root.
    /// </summary>
    public sealed class GameHarness : IDisposable
    {
        public readonly PlayerCommands Player = new PlayerCommands();
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "wordgame-tests", Guid.NewGuid().ToString("N"));

        public GameHarness()
        {
            var root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "Assets"))) root = Path.GetDirectoryName(root);
            Directory.SetCurrentDirectory(root);
            Environment.SetEnvironmentVariable("BACKEND_URL", "http://127.0.0.1:9/words_api/v2");
            Restart();
        }

        /// <summary>Ends the game's process and starts a new one on the same install (same persistent folder).</summary>
        public void Restart()
        {
            foreach (var field in typeof(GameController).Assembly.GetTypes()
                         .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                         .Where(f => f.FieldType == f.DeclaringType && !f.IsInitOnly && !f.IsLiteral))
                field.SetValue(null, null);
            Engine.Reset(DataPath);
            Scenes.Register();
        }

        /// <summary>Starts the game and changes the saved user data before going on.</summary>
        public void StartWith(UpdateUserDataDelegate change)
        {
            Run("scene StartingScene");
            PersistenceService.Instance.UpdateUserData(change);
        }

        /// <summary>Runs Player commands; returns what they printed.</summary>
        public string Run(params string[] lines) => string.Join("\n", lines.Select(Player.Run));

        public string Screen() => Player.Run("screen");

        /// <summary>Plays drags one after another, each followed by a second for its tiles to land; then the given commands.</summary>
        public string Solve(string[] drags, params string[] then) =>
            Run(drags.SelectMany(d => new[] { d, "wait 1" }).Concat(then).ToArray());

        /// <summary>Starts the game and opens the first level of the given world (1-based) and level.</summary>
        public string PlayLevel(int world = 1, int level = 1) =>
            Run("scene StartingScene", "click Play", "click World Cell(Clone) " + world, "click LevelCell(Clone) " + level, "screen");

        public UserData User => PersistenceService.Instance.LoadUserData();
        public CurrentGameData GameData => PersistenceService.Instance.LoadCurrentGameData();

        /// <summary>Runs frames, in real time, until the condition holds or five seconds have passed.</summary>
        public bool WaitUntil(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(5);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                System.Threading.Thread.Sleep(10);
                Engine.Frame();
            }
            return true;
        }

        public bool Logged(string text) => Engine.Log.ToList().Any(l => l.Contains(text));

        public void Dispose()
        {
            try { Directory.Delete(DataPath, true); } catch (IOException) { }
        }
    }
}
