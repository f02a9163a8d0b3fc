// The start: plays the host's part. It loads the main scene, then runs frames from typed lines:
// `[frames] [name[=value] ...]` holds those axes, buttons and keys for that many frames (each pressed anew);
// `show` lists the active objects. After each line comes one status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Frames run since Start, printed by Status; Run adds one per frame, so it keeps counting
    /// across lines and is not reset per line.
    /// </summary>
    static int frame;

    public static void Main()
    {
        Start();
        // An empty line holds nothing and still runs one frame, because frames starts at 1, so the
        // first status already shows the scene one frame in.
        Console.WriteLine(Run(""));
        for (string line; (line = Console.ReadLine()) != null; )
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Start()
    {
        Scenes.Register();
        frame = 0;
        SceneManager.LoadScene("Main");
    }

    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (words.FirstOrDefault() == "show")
        {
            // `show` runs no frame and leaves the held input alone; reading material here gives
            // each listed renderer its own copy.
            return string.Join("\n", Object.FindObjectsOfType<Transform>().Select(t => $"{t.gameObject.name} {t.position} {t.GetComponent<MeshRenderer>()?.material?.name}{t.GetComponent<UnityEngine.UI.Image>()?.sprite?.name}"));
        }
        int frames = 1;
        // A leading integer is the frame count. For example, "5 Horizontal=-1 Jump" holds
        // Horizontal at -1 and Jump at 1 for 5 frames. A count of 0 or less runs no frame but
        // still replaces the held input.
        if (words.Count > 0 && int.TryParse(words[0], out int n))
        {
            frames = n;
            words.RemoveAt(0);
        }
        var held = new System.Collections.Generic.Dictionary<string, float>();
        foreach (var word in words)
        {
            var parts = word.Split('=');
            // A name without '=', or with a value that does not parse, counts as 1, and a repeated
            // name keeps its last value. The invariant culture makes "0.5" parse the same on every
            // locale.
            held[parts[0]] = parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 1f;
        }
        // The whole held set is replaced, so anything not named on this line is released.
        Input.Hold(held);
        for (int i = 0; i < frames; i++, frame++)
        {
            Engine.Frame();
        }
        return Status();
    }

    public static string Status()
    {
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
        string status = $"frame {frame} | scenes {string.Join(",", scenes)}";
        Player p = Player.Instance;
        // Until a Player exists, only the frame count and the loaded scenes are reported.
        if (p == null)
        {
            return status;
        }
        GameObject selected = EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;
        var menu = Object.FindObjectsOfType<CraftableItemSelector>().Select(c => (c.gameObject == selected ? "*" : "") + c.ThisRepairable.Name);
        // The menu reads "open" only when a UIManager exists and its FastSelector's Animator has
        // Enabled set, and the selected entry is starred. Resources and repairs print each key's
        // Name with its count.
        return status + $" | player {p.transform.position} health {p.health}/{p.MaxHealth}"
            + " | resources " + string.Join(" ", p.resources.Select(r => $"{r.Key.Name}:{r.Value}"))
            + " | menu " + (UIManager.Instance && UIManager.Instance.FastSelector.GetComponent<Animator>().GetBool("Enabled") ? "open " : "closed ")
            + string.Join(" ", menu)
            + " | repaired " + string.Join(" ", p.repairedItems.Select(r => $"{r.Key.Name}:{r.Value}"))
            + " | score " + p.score;
    }
}
