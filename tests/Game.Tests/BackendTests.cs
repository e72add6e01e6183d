/*
 * Runs the game against a local BackendServer and checks the version request it sends, how it
 * handles a newer config, and how it reacts when the backend fails. StartServer finds a free
 * loopback port, starts the server on it with its files under the harness data path, and points
 * BACKEND_URL at it. PutNewerConfig writes a version 2 en-US config into the server's configs
 * folder, with one level swapped for a 3×3 grid whose rows spell its three words. The tests then
 * pause and resume the game, which makes it ask the backend again, and wait for the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Backend;
using Models;
using Xunit;

namespace Game.Tests
{
    public class BackendTests
    {
        static BackendServer StartServer(GameHarness h, string basePath = "/words_api/v2")
        {
            // Port 0 lets the system choose a free port. The listener is stopped again so that
            // BackendServer can bind that port itself.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new BackendServer(port, Path.Combine(h.DataPath, "backend"), basePath);
            // This is a process-wide environment variable, so every harness created after it sees
            // this URL until another test changes it.
            Environment.SetEnvironmentVariable("BACKEND_URL", server.Url);
            return server;
        }

        static void PutNewerConfig(BackendServer server, int level = 0)
        {
            var config = GameConfigLoader.ReadBundledConfig("en-US");
            // The bundled config reports version 1 in the first request, so version 2 is newer and
            // the game takes it.
            config.Version = 2;
            config.Worlds[0].Levels[level].Words = new[] { "CAT", "DOG", "SUN" };
            // Each row spells one of the three words, so once the level is rebuilt from this
            // config the screen's grid starts with the row CAT.
            config.Worlds[0].Levels[level].Grid = new[] { new[] { "C", "A", "T" }, new[] { "D", "O", "G" }, new[] { "S", "U", "N" } };
            Directory.CreateDirectory(server.ConfigsFolder);
            File.WriteAllText(Path.Combine(server.ConfigsFolder, "en-US.json"), LitJson.JsonMapper.ToJson(config));
        }

        [Fact]
        public void TheRequestListsEachLocalesVersionAndTheUsersTestGroup()
        {
            using var h = new GameHarness();
            using var server = StartServer(h);
            h.Run("scene StartingScene");
            Assert.True(h.WaitUntil(() => h.Logged("Response from backend had 0 locales")));
            // The request body holds one entry per locale, giving the bundled version (1) and the
            // user's test group (0 by default).
            Assert.Equal("{\"versions\":{\"en-US\":{\"version\":1,\"ab_test_group\":0}}}", server.LastRequestBody);

            // Moving the user into group 2 and then pausing and resuming makes the game send a new
            // request. The expected body sends the locale's version as 0 with group 2.
            PersistenceService.Instance.UpdateUserData((ref UserData u) => u.ConfigExperiment = 2);
            h.Run("pause", "resume");
            Assert.True(h.WaitUntil(() => server.LastRequestBody.Contains("\"ab_test_group\":2")));
            Assert.Equal("{\"versions\":{\"en-US\":{\"version\":0,\"ab_test_group\":2}}}", server.LastRequestBody);
        }

        [Fact]
        public void ANewerConfigIsSavedLoadedAndRestartsTheLevelFromIt()
        {
            using var h = new GameHarness();
            using var server = StartServer(h);
            Assert.Contains("grid\n  EFE", h.PlayLevel());
            // Wait for the first check to finish, with no locales returned, before the newer
            // config is placed, so that only the check after the resume finds it.
            Assert.True(h.WaitUntil(() => h.Logged("Response from backend had 0 locales")));
            PutNewerConfig(server);
            h.Run("pause", "resume");
            Assert.True(h.WaitUntil(() => h.Screen().Contains("grid\n  CAT")));
            Assert.Equal(2, GameConfigLoader.Instance.Config.Version);
            // The received config is also saved under Configs/en-US/levels.json in the data path.
            Assert.Contains("\"Version\":2", File.ReadAllText(Path.Combine(h.DataPath, "Configs", "en-US", "levels.json")));
        }

        [Fact]
        public void TheNextLevelStartedInPlaceKeepsItsOwnHintsAndRestartsOnAConfigChange()
        {
            using var h = new GameHarness();
            using var server = StartServer(h);
            h.PlayLevel();
            Assert.True(h.WaitUntil(() => h.Logged("Response from backend had 0 locales")));
            // Level 1 is solved after one hint, and after 5 seconds level 2 has started in the
            // same scene. Its slots are all blank, so the hint spent on level 1 did not carry
            // over.
            var level2 = h.Solve(PlayTests.Level1.Prepend("click Hint").ToArray(), "wait 5", "screen");
            Assert.Contains("text LevelText: Level 2", level2);
            Assert.EndsWith("words\n  ____\n  ____\n  ____", level2);
            // Index 1 is level 2, the level now open, so the restart stays on level 2 but uses the
            // new grid.
            PutNewerConfig(server, 1);
            h.Run("pause", "resume");
            Assert.True(h.WaitUntil(() => h.Screen().Contains("grid\n  CAT")));
            Assert.Contains("text LevelText: Level 2", h.Screen());
        }

        [Fact]
        public void AnotherStatusOrNoServerIsReportedAndTheGameGoesOn()
        {
            using var h = new GameHarness();
            // The server answers under /elsewhere while the game is sent to /words_api/v2 on the
            // same port, so every request gets a 404 status.
            using var server = StartServer(h, "/elsewhere");
            Environment.SetEnvironmentVariable("BACKEND_URL", server.Url.Replace("/elsewhere", "/words_api/v2"));
            var errors = new List<string>();
            BackendUpdateService.Instance.OnBackendError += errors.Add;
            h.Run("scene StartingScene");
            Assert.True(h.WaitUntil(() => errors.Count == 1));
            Assert.Contains("404", errors[0]);

            // A second harness with no server of its own gets a fresh error list. After the error
            // is reported, Play must still reach the level selection.
            using var none = new GameHarness();
            var noServerErrors = new List<string>();
            BackendUpdateService.Instance.OnBackendError += noServerErrors.Add;
            none.Run("scene StartingScene");
            Assert.True(none.WaitUntil(() => noServerErrors.Count == 1));
            Assert.Contains("scene LevelSelectionScene", none.Run("click Play", "screen"));
        }
    }
}
