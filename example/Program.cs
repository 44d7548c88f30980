// The start: plays the game from Title (or the scene named on the command line), reads the
// player's commands from standard input, one a line, and prints the screen after each.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each frame lasts 1/50 s, so a command's seconds become frames at 50 a second: wait 1.5 runs
    /// 75 frames.
    /// </summary>
    const int FramesPerSecond = 50;

    public static void Main(string[] args)
    {
        // With no argument the game opens on Title; an argument such as 2 is passed to Scenes.Boot
        // as the scene name, and the game starts there.
        Scenes.Boot(args.Length > 0 ? args[0] : "Title");
        // Running zero frames still gives the trailing frames that every command gets, so the
        // first screen is printed before any input is read.
        Console.Write(Command("wait 0"));
        for (string line; (line = Console.ReadLine()) != null;)
            Console.Write(Command(line));
    }

    // Each command runs its frame, then one more.
    public static string Command(string line)
    {
        // Runs of spaces give no empty words, and a blank line gives none at all, which
        // FirstOrDefault turns into null for the null case to answer with nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word, or empty when there is none; wait parses it as seconds and the pointer
        // commands look it up as an object name.
        string name = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case null:
                return "";
            case "mouse":
                if (words.Length < 3 || !float.TryParse(words[1], out float x) || !float.TryParse(words[2], out float y))
                    return "usage: mouse X Y\n";
                // Only the position moves; the button state stays as it was, so a held button
                // drags.
                Input.mousePosition = new Vector3(x, y, 0);
                break;
            case "down":
                Input.SetMouseButton(true);
                break;
            case "up":
                Input.SetMouseButton(false);
                break;
            case "wait":
                if (!float.TryParse(name, out float seconds))
                    return "usage: wait SECONDS\n";
                // Seconds are rounded to whole frames: wait 0.5 gives 25 frames, and a negative
                // count runs none.
                Run((int)Math.Round(seconds * FramesPerSecond));
                break;
            case "press":
            case "click":
            case "hover":
                // A hidden element, or a shop item under the shown Cover, takes no pointer.
                var element = GameObject.Find(name);
                // A name that finds nothing gives an empty array here, so the check below answers
                // it like an element with no triggers instead of throwing.
                var triggers = element?.GetComponents<EventTrigger>() ?? new EventTrigger[0];
                // The && binds before the ||, so the Cover test applies only to elements that
                // carry a Product.
                if (triggers.Length == 0 || element.GetComponent<Product>() != null && GameObject.Find("Cover") != null)
                    return "no " + name + " to point at\n";
                // The pointer is placed on the element's screen point first, so code that reads
                // Input.mousePosition during the events sees it there.
                Vector3 pointer = Camera.main.WorldToScreenPoint(element.transform.position);
                Input.mousePosition = new Vector3(pointer.x, pointer.y, 0);
                var data = new PointerEventData();
                // Hover sends only the enter event and leaves the button alone.
                if (words[0] == "hover")
                {
                    Array.ForEach(triggers, t => t.OnPointerEnter(data));
                    break;
                }
                // Press stops after the down event with the button still held, so a later up
                // command can release it.
                Input.SetMouseButton(true, true);
                Array.ForEach(triggers, t => t.OnPointerDown(data));
                if (words[0] == "click")
                {
                    // One frame passes with the button down before the release and the click, so
                    // code that polls the button sees it pressed.
                    Run(1);
                    Input.SetMouseButton(false);
                    Array.ForEach(triggers, t => t.OnPointerClick(data));
                }
                break;
            default:
                return "unknown command: " + words[0] + "\n";
        }
        // These two frames let the command's effects show up in what Show reports; wait 1 thus
        // runs 52 frames in all.
        Run(2);
        return Show();
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Player.Frame(1f / FramesPerSecond);
    }

    // The scene, the panels and texts shown, the sprites, the music and the sounds played since
    // the last command.
    public static string Show()
    {
        var screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        // Only those of the five panels that are active in the hierarchy are listed, always in
        // this order.
        var panels = new[] { "Win", "Lose", "Cover", "Page1", "Page2" }.Where(p => GameObject.Find(p) != null);
        screen.AppendLine("panels: " + string.Join(" ", panels));
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            screen.AppendLine(text.name + ": " + text.text.Replace("\n", "\n    "));
        // Sprites are grouped by name: a name on more than three renderers shows as a count, such
        // as snowball x5, and a name on three or fewer lists each renderer at its rounded screen
        // pixel.
        var sprites = UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled && r.sprite != null)
            .GroupBy(r => r.sprite.name)
            .SelectMany(g => g.Count() > 3 ? new[] { g.Key + " x" + g.Count() } : g.Select(r => g.Key + " " + Pixel(r.transform.position)));
        screen.AppendLine("sprites: " + string.Join(", ", sprites));
        var music = MusicPlayer.instance.GetComponent<AudioSource>();
        screen.AppendLine("music: " + music.clip?.name + " pitch " + music.pitch.ToString("0.00")
            + (music.isPlaying ? " playing" : "") + (music.loop ? " looped" : ""));
        // Sounds from the music source are left out; the rest are counted by clip name, so two
        // coin plays show as coin x2.
        var sounds = AudioSource.played.Where(p => p.source != music).GroupBy(p => p.clip?.name)
            .Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
        screen.AppendLine("sounds: " + string.Join(", ", sounds));
        // Clearing here makes each screen report only the sounds played since the previous one.
        AudioSource.played.Clear();
        return screen.ToString();
    }

    static string Pixel(Vector3 position)
    {
        Vector3 pixel = Camera.main.WorldToScreenPoint(position);
        return "(" + Math.Round(pixel.x) + "," + Math.Round(pixel.y) + ")";
    }
}
