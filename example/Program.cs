// The host: plays Unity's part for the game. It loads the loader scene, runs frames, takes a
// player's input as typed commands and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using BlackHole.Global;
using BlackHole.Player;
using BlackHole.SceneObject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every frame advances the engine by this fixed step, so "wait" seconds become frame counts:
    /// "wait 1" runs Math.Round(1 / (1/30)) = 30 frames, and "wait 0.5" runs 15.
    /// </summary>
    const float FrameTime = 1f / 30f;

    /// <summary>
    /// P/Invoke into the C library changes the process environment itself; overwrite 1 replaces a
    /// value already set.
    /// </summary>
    [DllImport("libc", CharSet = CharSet.Ansi)]
    static extern int setenv(string name, string value, int overwrite);

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        int seed = 1;
        string data = "blackhole-data";
        // Arguments are read in pairs, so a trailing flag without a value is ignored. A seed that
        // is not a number throws from int.Parse here, outside the command loop's catch.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else if (args[i] == "--data") data = args[i + 1];
        }
        // Made absolute and created before use; the same path goes to the environment variable and
        // to Engine.Init.
        data = Path.GetFullPath(data);
        Directory.CreateDirectory(data);
        setenv("WELVABEX_DATA_DIR", data, 1);
        Engine.Init(seed, data);
        UnityEngine.SceneManagement.SceneManager.LoadScene(AppConst.loaderSceneName);
        // One frame runs before the first command is read, so the loader scene has had a frame to
        // start.
        Step(1);

        string line;
        // Ends on end of input, when the game asks to quit, or when Run returns false.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // At most three words are kept: the command, the target, and the rest whole. For
            // example, "type Name/Field hello world" gives the field "hello world".
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + line);
            }
        }
        Console.WriteLine("bye");
        return 0;
    }

    /// <summary>
    /// Returns false for "quit", or when the game asked to quit during the frames this command ran.
    /// </summary>
    static bool Run(string[] w)
    {
        switch (w[0])
        {
            case "quit":
                return false;
            case "wait":
                // A negative or tiny wait rounds to zero or less frames and runs none.
                Step((int)Math.Round(Number(w[1]) / FrameTime));
                break;
            case "click":
                // The split has already kept everything after the first word, so a path with
                // spaces is rebuilt whole.
                Click(w.Length > 2 ? w[1] + " " + w[2] : w[1]);
                break;
            case "type":
                var field = Find<InputField>(w[1]);
                if (field != null)
                {
                    // "type" with no text empties the field. Setting text does not end the edit,
                    // so onEndEdit listeners are raised here, as when the player leaves the field.
                    field.text = w.Length > 2 ? w[2] : "";
                    field.onEndEdit.Invoke(field.text);
                    Step(1);
                }
                break;
            case "slide":
                var slider = Find<Slider>(w[1]);
                if (slider != null)
                {
                    slider.value = Number(w[2]);
                    Step(1);
                }
                break;
            case "move":
                // The direction stays held through later frames until the next "move". "move 0 0"
                // lets go, and "move 3 4" is scaled to length 1, giving (0.6, 0.8).
                ETCInput.SetJoystickAxis(AppConst.joyStickName, new Vector2(Number(w[1]), Number(w[2])));
                Step(1);
                break;
            case "back":
                // Input.GetKeyDown sees the press during the next frame; the loader scene's
                // launcher turns it into a game exit.
                Engine.PressKey(KeyCode.Escape);
                Step(1);
                break;
            case "show":
                Show();
                break;
            case "props":
                ShowProps();
                break;
            default:
                Console.WriteLine("? " + string.Join(" ", w));
                break;
        }
        // The game may have asked to quit during the frames the command just ran.
        return !Engine.QuitRequested;
    }

    static float Number(string s)
    {
        // Uses the invariant culture, so "0.5" parses with a dot on any machine locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Step(int frames)
    {
        // Once the game asks to quit, the remaining frames are skipped.
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    static Transform UIRoot()
    {
        // Without a UI root, every path lookup finds nothing and "show" prints no windows.
        var root = GameObject.Find("UIRoot");
        return root != null ? root.transform : null;
    }

    // A path from the UI root; "name#2" is the second of the children so named.
    static Transform Resolve(string path)
    {
        var node = UIRoot();
        foreach (var part in path.Split('/'))
        {
            if (node == null) return null;
            // Only a '#' after the first character splits the part: "Item#2" gives name "Item" and
            // nth 2, while "#2" stays a whole name with nth 1. A non-number after '#' throws
            // FormatException, which Main reports as "?".
            int hash = part.LastIndexOf('#');
            string name = hash > 0 ? part.Substring(0, hash) : part;
            int nth = hash > 0 ? int.Parse(part.Substring(hash + 1)) : 1;
            Transform found = null;
            foreach (Transform child in node)
            {
                // nth counts down over same-named children only, so "Item#0" or a negative index
                // never matches.
                if (child.name == name && --nth == 0)
                {
                    found = child;
                    break;
                }
            }
            // A missing step leaves node null, and the next part returns null at once.
            node = found;
        }
        return node;
    }

    static T Find<T>(string path) where T : Component
    {
        var target = Resolve(path);
        T component = target != null ? target.GetComponent<T>() : null;
        // A component found under an inactive parent counts as off screen, like one that is
        // missing.
        if (component == null || !target.gameObject.activeInHierarchy)
        {
            Console.WriteLine("not on screen: " + path);
            return null;
        }
        return component;
    }

    static void Click(string path)
    {
        // A Selectable that is not a click handler, such as a slider, gets its own message. When
        // Find itself failed, it has already printed one.
        var target = Find<Selectable>(path);
        var clickable = target as IPointerClickHandler;
        if (target != null && clickable == null)
        {
            Console.WriteLine("not on screen: " + path);
        }
        if (clickable != null)
        {
            // The click is sent with no event data, then one frame runs so the game can react.
            clickable.OnPointerClick(null);
            Step(1);
        }
    }

    // The active components of that type on the field, under every root object.
    static IEnumerable<T> OnField<T>() where T : Component
    {
        // Without includeInactive, GetComponentsInChildren skips components on inactive objects.
        foreach (var go in Engine.RootObjects())
        {
            foreach (var component in go.GetComponentsInChildren<T>())
            {
                yield return component;
            }
        }
    }

    static void Show()
    {
        var root = UIRoot();
        if (root != null)
        {
            foreach (Transform window in root)
            {
                // Uses activeSelf, so a window switched on under an inactive root would still
                // print.
                if (!window.gameObject.activeSelf) continue;
                Console.WriteLine("[" + window.name + "]");
                // Widget paths are printed below the window, while Resolve starts at the UI root.
                // So "[Win]" followed by "  Btn: button" is clicked as "click Win/Btn".
                ShowWidgets(window, "");
            }
        }
        foreach (var source in OnField<AudioSource>())
        {
            if (source.isPlaying && source.clip != null)
            {
                Console.WriteLine("sound: " + source.clip.name + (source.loop ? " (loop)" : "") + " volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture));
            }
        }
        foreach (var hole in OnField<BlackHoleCtrl>())
        {
            var d = hole.HoleData;
            // Holes whose data is not set up yet are skipped.
            if (d == null || d.CurrentHoleData == null) continue;
            var p = hole.transform.position;
            // The crown is shown only when this child object is active in the hierarchy.
            var crown = hole.transform.Find("SizeScaler/ColliderScaleSyncHolder/Crown");
            // Prints x and z as the ground-plane position; the total score is cut to an int.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "hole: {0} level {1} score {2} at ({3:0.0}, {4:0.0}) {5}{6}",
                d.PlayerName, d.CurrentHoleLevel, (int)d.CurrentScore_Total, p.x, p.z, hole.BlackHoleState,
                crown != null && crown.gameObject.activeInHierarchy ? " crown" : ""));
        }
    }

    // The props and cars on the field; "transparent" while one hides the player's hole.
    // A swallowed prop keeps its root active: ObjBase.DespawnObj turns its collider off.
    static void ShowProps()
    {
        foreach (var prop in OnField<ObjBase>())
        {
            // A swallowed prop is recognised only by its disabled collider.
            if (!prop.GetComponent<Collider>().enabled) continue;
            var p = prop.transform.position;
            var renderer = prop.GetComponent<Renderer>();
            // The prop counts as see-through when its shared material's name begins with
            // "Transparent".
            bool clear = renderer != null && renderer.sharedMaterial != null && renderer.sharedMaterial.name.StartsWith("Transparent");
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "prop: {0} at ({1:0.0}, {2:0.0}){3}", prop.name, p.x, p.z, clear ? " transparent" : ""));
        }
    }

    static void ShowWidgets(Transform t, string path)
    {
        // Counts names over all children, including inactive ones, the same way Resolve counts.
        // For example, with Item, inactive Item, Item, the third prints as "Item#3" and resolves
        // back to it.
        var seen = new Dictionary<string, int>();
        foreach (Transform child in t)
        {
            seen[child.name] = seen.TryGetValue(child.name, out int n) ? n + 1 : 1;
            if (!child.gameObject.activeSelf) continue;
            // The first child of a name gets no suffix, matching Resolve's default nth of 1.
            string p = path + child.name + (seen[child.name] > 1 ? "#" + seen[child.name] : "");
            var text = child.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + p + ": \"" + text.text + "\"");
            var slider = child.GetComponent<Slider>();
            if (slider != null) Console.WriteLine("  " + p + ": slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            var input = child.GetComponent<InputField>();
            if (input != null) Console.WriteLine("  " + p + ": input \"" + input.text + "\"");
            var toggle = child.GetComponent<Toggle>();
            var image = child.GetComponent<Image>();
            // A toggle is checked before a button. A plain image is listed only when it is a leaf
            // and carries no Text.
            if (toggle != null) Console.WriteLine("  " + p + ": toggle " + (toggle.isOn ? "on" : "off"));
            else if (child.GetComponent<Button>() != null) Console.WriteLine("  " + p + ": button");
            else if (image != null && image.enabled && child.childCount == 0 && text == null) Console.WriteLine("  " + p + ": image");
            // The recursion runs into inactive-free branches only, since inactive children were
            // skipped above.
            ShowWidgets(child, p + "/");
        }
    }
}
