/*
 * Runs one typed line against the running scenes. Run takes the first word as the command,
 * dispatches it, then steps Engine frames so animations end before the next line. Drag, tap and
 * back drive input by setting Engine's mouse and key state around Engine.Frame calls. Click
 * instead invokes a Button's onClick after checking that the button could take a touch. Screen and
 * Click walk the same ActiveObjects list in the same order, which lets click pick a repeated
 * button by the number the listing gives it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// The Player's typed commands, one a line. Every command but screen and quit runs the frames
    /// of half a second of game time after it, so slides and fades of the UI have ended.
    /// </summary>
    public class PlayerCommands
    {
        const int SettleFrames = 15;

        public bool Quit { get; private set; }

        public string Run(string line)
        {
            // Splits on spaces only and drops empty pieces, so runs of spaces count as one and a
            // blank line gives no parts.
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return "";
            // Everything after the command word with its inner spacing kept, used where the
            // argument is a name or a path; drag and tap read the split parts instead.
            var rest = line.Trim().Substring(parts[0].Length).Trim();
            string answer;
            switch (parts[0])
            {
                case "screen": return Screen();
                case "quit": Quit = true; return "";
                case "click": answer = Click(rest); break;
                case "drag": answer = Drag(parts.Skip(1).ToArray()); break;
                // Only the first cell counts, so tap 0,1 2,2 presses and releases on 0,1.
                case "tap": answer = Drag(parts.Skip(1).Take(1).ToArray()); break;
                // Escape is held for exactly one frame and removed before the settling frames, so
                // it is down for that frame only.
                case "back": Engine.KeysHeld.Add(KeyCode.Escape); Engine.Frame(); Engine.KeysHeld.Remove(KeyCode.Escape); answer = ""; break;
                case "wait": answer = Wait(rest); break;
                case "pause": Engine.SendApplicationPause(true); answer = ""; break;
                case "resume": Engine.SendApplicationPause(false); answer = ""; break;
                case "scene": SceneManager.LoadScene(rest, LoadSceneMode.Single); answer = ""; break;
                case "answer": answer = StandInDialogs.Answer(rest) ? "" : "no open dialog takes the answer " + rest; break;
                case "install": AndroidDevice.InstalledPackages.Add(rest); answer = "installed " + rest; break;
                // Unknown commands return before the settling frames, so no game time passes;
                // commands that return an error text still settle.
                default: return "unknown command: " + parts[0];
            }
            for (int i = 0; i < SettleFrames; i++) Engine.Frame();
            return answer;
        }

        static string Wait(string seconds)
        {
            // Parsed with the invariant culture, so 1.5 means the same on every locale; negative
            // values are refused.
            if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) || s < 0) return "wait takes seconds, e.g. wait 1.5";
            // Frames are rounded from seconds over Engine.FrameTime with Math.Round's half-to-even
            // rule: were FrameTime 0.5, wait 1.25 gives 2.5, rounded to 2 frames. The settling
            // frames in Run come on top.
            for (int i = 0, frames = (int)Math.Round(s / Engine.FrameTime); i < frames; i++) Engine.Frame();
            return "";
        }

        /// <summary>Active objects on the screen, in hierarchy order, as the screen lists them.</summary>
        static List<GameObject> ActiveObjects() =>
            Engine.SceneObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)
                .SelectMany(g => g.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(OnScreen).ToList();

        /// <summary>UI slid out of the 1080x1920 screen (panels parked aside, dialogs put away) or faded out is not seen.</summary>
        static bool OnScreen(GameObject g)
        {
            // Objects without a RectTransform or outside any canvas always count as seen. A
            // CanvasGroup at alpha 0.01 or below on the object or any parent hides it. So does a
            // world position more than one unit outside 0 to 1080 across or 0 to 1920 up.
            if (!(g.transform is RectTransform) || g.GetComponentInParent<Canvas>() == null) return true;
            for (var t = g.transform; t != null; t = t.parent)
                if (t.GetComponent<CanvasGroup>() is CanvasGroup group && group.alpha <= 0.01f) return false;
            var p = g.transform.position;
            return p.x >= -1 && p.x <= 1081 && p.y >= -1 && p.y <= 1921;
        }

        static bool CanvasTakesTouches(Component c)
        {
            // With no GraphicRaycaster above the component a touch counts as possible; with one,
            // only while that raycaster is enabled.
            var raycaster = c.GetComponentInParent<GraphicRaycaster>();
            return raycaster == null || raycaster.enabled;
        }

        static string Click(string args)
        {
            var words = args.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int n = 1;
            // A trailing number picks the nth match only when there is more than one word. So
            // click Hint 2 looks for the second Hint, while click 2 looks for a button named 2. An
            // n of 0 or less picks the first.
            if (words.Count > 1 && int.TryParse(words.Last(), out var index)) { n = index; words.RemoveAt(words.Count - 1); }
            var name = string.Join(" ", words);
            var button = ActiveObjects().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).Where(b => b != null).Skip(n - 1).FirstOrDefault();
            if (button == null) return "no button " + name + (n > 1 ? " " + n : "");
            if (!button.enabled || !button.interactable || !CanvasTakesTouches(button)) return name + " does not take the press";
            // Calls the listeners directly, so no pointer event or press transition takes place.
            button.onClick.Invoke();
            return "";
        }

        /// <summary>
        /// Searches every LetterGrid and gives the first tile whose Tile.X is the column and Tile.Y
        /// the row, or null.
        /// </summary>
        static LetterTile TileAt(int column, int row) =>
            Object.FindObjectsOfType<LetterGrid>().SelectMany(g => g.GetComponentsInChildren<LetterTile>())
                .FirstOrDefault(t => t.Tile.X == column && t.Tile.Y == row);

        /// <summary>Presses on the first cell, moves across the others a frame each, and releases.</summary>
        static string Drag(string[] cells)
        {
            var points = new List<Vector2>();
            foreach (var cell in cells)
            {
                var xy = cell.Split(',');
                // Every cell is checked before the mouse goes down, so one bad cell leaves the
                // input untouched.
                if (xy.Length != 2 || !int.TryParse(xy[0], out var c) || !int.TryParse(xy[1], out var r)) return "cells are COLUMN,ROW, e.g. 0,1";
                var tile = TileAt(c, r);
                if (tile == null) return "no tile at " + cell;
                points.Add(tile.transform.position);
            }
            if (points.Count == 0) return "give at least one cell";
            // The button stays down while the mouse visits each tile's world position for one
            // frame. It is then released at the last one with one more frame, so a single cell
            // gives a press frame and a release frame.
            Engine.MouseButton = true;
            foreach (var point in points)
            {
                Engine.MousePosition = point;
                Engine.Frame();
            }
            Engine.MouseButton = false;
            Engine.Frame();
            return "";
        }

        /// <summary>The scene, its texts and buttons, the letter grid and the target words' slots.</summary>
        public static string Screen()
        {
            var s = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
            var objects = ActiveObjects();
            var seen = new Dictionary<string, int>();
            foreach (var go in objects)
            {
                // Tiles and target word slots are left out here because the grid and words
                // sections below print them.
                if (go.GetComponentInParent<TargetWordsPanel>() != null || go.GetComponentInParent<LetterTile>() != null) continue;
                var button = go.GetComponent<Button>();
                if (button != null)
                {
                    // Numbering follows Click's order, so button Hint 2 is what click Hint 2
                    // presses. This holds as long as no Button of that name sits under a tile or
                    // word slot, which this listing skips but Click counts.
                    seen[go.name] = seen.TryGetValue(go.name, out var count) ? count + 1 : 1;
                    // Only the first failing state shows, checked in the order disabled, not
                    // interactable, blocked.
                    s.Append("button " + go.name + (seen[go.name] > 1 ? " " + seen[go.name] : "")
                             + (!button.enabled ? " (disabled)" : !button.interactable ? " (not interactable)" : !CanvasTakesTouches(button) ? " (blocked)" : "") + "\n");
                }
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled) s.Append("text " + go.name + ": " + text.text + "\n");
                var mesh = go.GetComponent<TextMesh>();
                if (mesh != null) s.Append("text " + go.name + ": " + mesh.text + "\n");
            }
            var grid = Object.FindObjectOfType<LetterGrid>();
            if (grid != null)
            {
                var tiles = grid.GetComponentsInChildren<LetterTile>();
                s.Append("grid\n");
                // The size comes from GridState.Instance, not from the tiles. A missing tile or an
                // empty letter prints a dot, and the second onboarding level prints RA over TS.
                for (int row = 0; row < GridState.Instance.TotalRows; row++)
                {
                    s.Append("  ");
                    for (int column = 0; column < GridState.Instance.TotalColumns; column++)
                    {
                        var tile = tiles.FirstOrDefault(t => t.Tile.X == column && t.Tile.Y == row);
                        s.Append(tile == null || string.IsNullOrEmpty(tile.Tile.Letter) ? "." : tile.Tile.Letter);
                    }
                    s.Append("\n");
                }
            }
            var panel = Object.FindObjectOfType<TargetWordsPanel>();
            if (panel != null)
            {
                s.Append("words\n");
                // Each preview prints its Text children joined, with an empty text as an
                // underscore: slots S, T, empty, empty print ST__.
                foreach (var word in panel.GetComponentsInChildren<SingleWordPreview>())
                    s.Append("  " + string.Concat(word.GetComponentsInChildren<Text>().Select(t => string.IsNullOrEmpty(t.text) ? "_" : t.text)) + "\n");
            }
            foreach (var dialog in StandInDialogs.Open) s.Append("dialog " + dialog + "\n");
            return s.ToString().TrimEnd('\n');
        }
    }
}
