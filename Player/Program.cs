using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    /// <summary>
    /// Does Unity's part for the game: builds its scenes, runs the frame loop and reads typed
    /// commands from standard input. The game's log goes to standard error.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene(Models.GameScene.StartingScene.ToString());
            var commands = new PlayerCommands();
            commands.Run("wait 0");
            string line;
            while (!commands.Quit && (line = Console.ReadLine()) != null)
            {
                var output = commands.Run(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
        }
    }
}
