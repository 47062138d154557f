// The player: plays the host's part for the app's scripts. It loads scene 0, takes one command a line, runs
// frames until nothing waits on the network and prints the screen: the active objects, indented, with the
// text of each Text and InputField, [Name] for each button and the size of each loaded image.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Help text, returned for any unmatched command, including key with anything but escape and
    /// pinch with anything but in or out.
    /// </summary>
    public const string Commands = "tap NAME|PATH [N] | type NAME TEXT | choose NAME N | key escape | pinch in|out | found NAME | lost NAME | screen | quit";

    /// <summary>
    /// Scenes are registered before scene 0 loads. The result joins two screens: the one after a
    /// single frame, as the loading scene starts, and the one after RunUntilIdle.
    /// </summary>
    public string Start()
    {
        Scenes.Register();
        Engine.Reset();
        Engine.LoadScene(0);
        Engine.Frame();
        string loading = Screen();
        Engine.RunUntilIdle();
        return loading + Screen();
    }

    // Runs one command; null once the player quits.
    public string Execute(string line)
    {
        // At most three words, so TEXT keeps its spaces: "type SearchInput Первый концерт" gives
        // type, SearchInput and "Первый концерт".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return Screen();
        string command = words[0];
        string arg = words.Length > 1 ? words[1] : "";
        switch (command)
        {
            case "quit":
                PlayerPrefs.Save();
                return null;
            case "screen":
                return Screen();
            case "tap":
                // N defaults to 1, also when the third word is not a number. "tap Month 3" skips
                // two matches. N of 0 or less skips none, so it taps the first match.
                int n = words.Length > 2 && int.TryParse(words[2], out int k) ? k : 1;
                Button button = Active<Button>(arg).Skip(n - 1).FirstOrDefault();
                if (button == null) return "no button " + arg + " " + n + "\n";
                button.onClick.Invoke();
                break;
            case "type":
                InputField field = Active<InputField>(arg).FirstOrDefault();
                if (field == null) return "no input field " + arg + "\n";
                field.text = words.Length > 2 ? words[2] : "";
                break;
            case "choose":
                Dropdown dropdown = Active<Dropdown>(arg).FirstOrDefault();
                // A missing dropdown, a missing value and a value that is not an integer all give
                // the same reply.
                if (dropdown == null || words.Length < 3 || !int.TryParse(words[2], out int value)) return "no dropdown " + arg + "\n";
                dropdown.value = value;
                break;
            case "key" when arg == "escape":
                Input.Press(KeyCode.Escape);
                break;
            case "pinch" when arg == "in" || arg == "out":
                // The touches' previous positions (position minus deltaPosition) are (100,100) and
                // (200,200). For in, they end at (110,110) and (190,190), closer together. For
                // out, d = -10, so they end at (90,90) and (210,210), farther apart.
                float d = arg == "in" ? 10 : -10;
                Input.SetTouches(new Touch { position = new Vector2(100 + d, 100 + d), deltaPosition = new Vector2(d, d) },
                    new Touch { position = new Vector2(200 - d, 200 - d), deltaPosition = new Vector2(-d, -d) });
                break;
            case "found":
            case "lost":
                // The first object in depth-first order with that exact name, whether active or
                // not.
                GameObject target = All(Engine.Roots).FirstOrDefault(g => g.name == arg);
                if (target == null) return "no object " + arg + "\n";
                foreach (GameObject g in All(new[] { target }))
                {
                    // Colliders are switched whether or not their object is active.
                    Collider collider = g.GetComponent<Collider>();
                    if (collider != null) collider.enabled = command == "found";
                    // as Unity: only an active object is rendered and told it became visible or invisible
                    if (g.activeInHierarchy) Engine.SendMessage(g, command == "found" ? "OnBecameVisible" : "OnBecameInvisible");
                }
                break;
            default:
                return "commands: " + Commands + "\n";
        }
        // Only commands that acted get here. Frames run until idle before printing, so the effects
        // of the command show.
        Engine.RunUntilIdle();
        return Screen();
    }

    /// <summary>
    /// A lazy depth-first walk that yields each object before its children, inactive ones included.
    /// ToList copies the roots before they are walked.
    /// </summary>
    static IEnumerable<GameObject> All(IEnumerable<GameObject> roots)
    {
        foreach (GameObject go in roots.ToList())
        {
            yield return go;
            foreach (GameObject child in All(go.transform.Cast<Transform>().Select(t => t.gameObject))) yield return child;
        }
    }

    // NAME or a path of names ending in it (WishList/WishContent/DeleteWishList).
    static IEnumerable<T> Active<T>(string path) where T : Component =>
        All(Engine.Roots).Where(g => g.activeInHierarchy && Named(g.transform, path.Split('/'))).Select(g => g.GetComponent<T>()).Where(c => c != null);

    /// <summary>
    /// Climbs the parents from the last name back. For "A/B/C" the object must be C, its parent B
    /// and B's parent A. Higher ancestors aren't checked, and running out of parents gives false.
    /// </summary>
    static bool Named(Transform t, string[] names)
    {
        for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.gameObject.name != names[i]) return false;
        }
        return true;
    }

    public static string Screen()
    {
        var s = new StringBuilder("== " + Engine.SceneName + "\n");
        foreach (GameObject go in Engine.Roots) Print(go, 0, s);
        return s.ToString();
    }

    /// <summary>
    /// An object whose activeSelf is false is skipped along with its whole subtree. Text lines
    /// after the first are indented two spaces past the name: at depth 1, the name line starts with
    /// 2 spaces and later lines with 4. Bold text is wrapped in **, and the slider value is
    /// formatted in the current culture.
    /// </summary>
    static void Print(GameObject go, int depth, StringBuilder s)
    {
        if (!go.activeSelf) return;
        s.Append(' ', depth * 2).Append(go.GetComponent<Button>() != null ? "[" + go.name + "]" : go.name);
        Text text = go.GetComponent<Text>();
        string lines = "\n" + new string(' ', depth * 2 + 2);
        if (text != null) s.Append(": ").Append((text.fontStyle == FontStyle.Bold ? "**" + text.text + "**" : text.text).Replace("\n", lines));
        InputField input = go.GetComponent<InputField>();
        if (input != null) s.Append(": «").Append(input.text).Append('»');
        RawImage image = go.GetComponent<RawImage>();
        if (image?.texture != null) s.Append(" (").Append(image.texture.width).Append('x').Append(image.texture.height).Append(')');
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) s.Append(" = ").Append(slider.value);
        Dropdown dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null) s.Append(" <").Append(dropdown.value).Append('>');
        s.Append('\n');
        foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, s);
    }
}
