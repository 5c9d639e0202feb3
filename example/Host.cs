// The host: does the engine's part for the game's scenes, with no engine and no scene files. It
// loads the main menu, runs frames until nothing waits, prints the screen, then takes one typed
// command a line and prints the screen after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Caps each settle at 60 simulated seconds, 3000 frames of Engine.FrameSeconds (0.02), so a
    /// coroutine or Invoke that keeps going cannot hold the loop forever.
    /// </summary>
    const double SettleSeconds = 60;

    public static int Main(string[] args)
    {
        var server = "http://127.0.0.1:8080";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--server")
                server = args[i + 1];
        Run(Console.In, Console.Out, server);
        return 0;
    }

    public static void Run(TextReader input, TextWriter output, string server)
    {
        // PointAt comes before the first scene load because Connection.url is a copy of
        // StaticCommon.url, taken when Connection is initialized, so a later rewrite would not
        // reach it.
        PointAt(server);
        SceneTable.Register();
        SceneManager.LoadScene("main_menu");
        // The load, each Start and the coroutines run in these frames, which stop once Engine.Busy
        // is false or the cap passes, so the first screen printed is a settled one.
        Engine.RunUntilIdle(SettleSeconds);
        Print(output);
        string line;
        // QuitRequested is tested before reading, so no further line is consumed once a script
        // asks to quit; end of input also ends the run.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim() == string.Empty)
                continue;
            output.WriteLine("> " + line);
            var error = Execute(line.Trim());
            if (error != null)
            {
                output.WriteLine(error);
                continue;
            }
            Engine.RunUntilIdle(SettleSeconds);
            if (!Engine.QuitRequested)
                Print(output);
        }
    }

    /// <summary>StaticCommon's four URLs on the given server, keeping their paths.</summary>
    static void PointAt(string server)
    {
        // Keeps only the path of each URL. A URL whose path is /game/test.php becomes the server,
        // with its trailing slash trimmed, followed by /game/test.php. Any query is dropped, and
        // new Uri throws UriFormatException on a relative URL.
        string On(string url) => server.TrimEnd('/') + new Uri(url).AbsolutePath;
        StaticCommon.url = On(StaticCommon.url);
        StaticCommon.urlSecondary = On(StaticCommon.urlSecondary);
        StaticCommon.url_send_clue = On(StaticCommon.url_send_clue);
        StaticCommon.url_send_clue_secondary = On(StaticCommon.url_send_clue_secondary);
    }

    /// <summary>Carries out one command; gives what was wrong, or null.</summary>
    static string Execute(string line)
    {
        // Splits at the first space only: "set input_name James Bond" gives the word set and the
        // rest "input_name James Bond". Without a space, rest is null.
        var words = line.Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "key":
                if (rest != "escape")
                    return "no key named " + rest;
                // PressKey only queues the key; this Frame moves it into keysDown for exactly that
                // frame, so a script polling for the key sees it once.
                Engine.PressKey(KeyCode.Escape);
                Engine.Frame();
                return null;
            case "wait":
                // The invariant culture makes "0.5" mean half a second under any locale, and a
                // missing number fails TryParse. Engine.Run always runs at least one frame, even
                // for 0.
                if (!double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                    return "wait takes seconds";
                Engine.Run(seconds);
                return null;
            case "set":
                return Set(rest);
            case "click":
                return Click(rest);
            default:
                return Call(words[0], rest);
        }
    }

    static string Set(string rest)
    {
        var words = (rest ?? string.Empty).Split(' ', 2);
        var target = Engine.Objects().FirstOrDefault(o => o.name == words[0]);
        var value = words.Length > 1 ? words[1] : string.Empty;
        var field = target == null ? null : Engine.Components(target).OfType<InputField>().FirstOrDefault();
        var dropdown = target == null ? null : Engine.Components(target).OfType<Dropdown>().FirstOrDefault();
        int option = dropdown == null ? -1 : dropdown.options.FindIndex(o => o.text == value);
        // An input field on the object wins over a dropdown, and a dropdown option is chosen only
        // by exact text; FindIndex gives -1 when no option matches.
        if (field != null)
            field.text = value;
        else if (option >= 0)
            dropdown.value = option;
        else
            return "no input field or option named " + rest;
        return null;
    }

    static string Click(string rest)
    {
        rest ??= string.Empty;
        string method = null;
        var target = Find(rest);
        // The whole text is tried first as a name or a button label. Only when that fails is the
        // last word taken as a method: "click btn_go Travel" looks up btn_go and calls a
        // parameterless Travel. The check space > 0 stops a leading space from giving an empty
        // object name.
        int space = rest.LastIndexOf(' ');
        if (target == null && space > 0)
        {
            method = rest.Substring(space + 1);
            if (ScriptWith(method, null).script == null)
                return "nothing named " + rest;
            // The scene holds the objects its scripts look up, so a button that a script only
            // reads through the selection is made on its first click.
            target = Find(rest.Substring(0, space)) ?? GameObject.Find(rest.Substring(0, space));
        }
        if (target == null)
            return "nothing named " + rest;
        var button = Engine.Components(target).OfType<Button>().FirstOrDefault();
        if (method == null && button == null)
            return rest + " is no button";
        // Selecting the target first lets a script that reads the EventSystem's current selection
        // see which object was clicked.
        EventSystem.current.SetSelectedGameObject(target);
        if (method != null)
            return Call(method, null);
        button.onClick.Invoke();
        return null;
    }

    /// <summary>The object of that name, else the active button labelled so.</summary>
    static GameObject Find(string name) =>
        Engine.Objects().FirstOrDefault(o => o.name == name) ??
        Engine.Objects().FirstOrDefault(o => o.activeInHierarchy && Engine.Components(o).OfType<Button>().Any() && Texts(o).Contains(name));

    /// <summary>
    /// Gathers the Text of the object's direct children and then of the object itself; deeper
    /// descendants are not searched, so a label two levels down never matches in Find.
    /// </summary>
    static string[] Texts(GameObject o) =>
        Enumerable.Range(0, o.transform.childCount).Select(i => o.transform.GetChild(i).gameObject).Append(o)
            .SelectMany(c => Engine.Components(c).OfType<Text>()).Select(t => t.text).ToArray();

    /// <summary>The newest script of the scene with that public method, taking the optional string.</summary>
    static (MonoBehaviour script, MethodInfo method) ScriptWith(string method, string argument) =>
        Engine.Objects().SelectMany(o => Engine.Components(o)).OfType<MonoBehaviour>().Reverse()
            .Select(s => (s, s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public,
                argument == null ? Type.EmptyTypes : new[] { typeof(string) })))
            .FirstOrDefault(found => found.Item2 != null);

    static string Call(string method, string argument)
    {
        // ScriptWith walks the scene's scripts in reverse, so the later of two scripts with the
        // method is called. A null argument matches only a parameterless overload; otherwise only
        // one taking a single string matches.
        var found = ScriptWith(method, argument);
        if (found.script == null)
            return "no script here has " + method;
        try
        {
            found.method.Invoke(found.script, argument == null ? null : new object[] { argument });
        }
        catch (TargetInvocationException e)
        {
            return method + " failed: " + e.InnerException.Message;
        }
        return null;
    }

    /// <summary>Each active object's text, the sprites shown, and the buttons that can't be pressed.</summary>
    static void Print(TextWriter output)
    {
        output.WriteLine("== " + SceneManager.GetActiveScene().name + " ==");
        foreach (var o in Engine.Objects().Where(o => o.activeInHierarchy))
            foreach (var component in Engine.Components(o))
            {
                // Each component gives at most one line, chosen by its type. Multi-line text has
                // its later lines indented four spaces, an input field shows in brackets and a
                // sprite by name in angle brackets. A button shows only when it is not
                // interactable, and empty texts and null sprites print nothing.
                if (component is Text text && text.text != string.Empty)
                    output.WriteLine(o.name + ": " + text.text.Replace("\n", "\n    "));
                else if (component is InputField field && field.text != string.Empty)
                    output.WriteLine(o.name + ": [" + field.text + "]");
                else if (component is Image image && image.sprite != null)
                    output.WriteLine(o.name + ": <" + image.sprite.name + ">");
                else if (component is Button button && !button.interactable)
                    output.WriteLine(o.name + ": (not interactable)");
            }
    }
}
