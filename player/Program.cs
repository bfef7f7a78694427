using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the scripts and no more. It starts the game server
/// stand-in (unless GAME_SERVER_URL names one already), builds each scene's roots when
/// SceneManager.LoadScene asks (the static class "&lt;Name&gt;Scene" of this project), loads "Login",
/// runs the frames, and reads typed commands: frames N, tap NAME, send NAME METHOD [ARG], show, quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GameServer.Server server = StartServer();
        Debug.Echo = args.Contains("--log");
        Start();
        Console.WriteLine("Started. Commands: frames N | tap NAME | send NAME METHOD [ARG] | swipe X1 Y1 X2 Y2 | show | quit (NAME may be a path A/B; NAME#n is the n-th of that name)");
        Run(Console.In, Console.Out);
        server?.Stop();
        return 0;
    }

    /// <summary>
    /// Starts the server stand-in on a free port of 127.0.0.1 and points GAME_SERVER_URL at it,
    /// unless that setting names a server already (then null).
    /// </summary>
    public static GameServer.Server StartServer()
    {
        if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
            return null;
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Server server = new GameServer.Server();
        server.Start(port);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
        return server;
    }

    /// <summary>
    /// A fresh engine whose scenes are built by this project's scene classes, with "Login" loaded.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.SceneBuilder = BuildScene;
        Engine.LoadScene("Login");
    }

    /// <summary>
    /// Builds the roots of the scene of that name: the static Build() of the class "&lt;Name&gt;Scene".
    /// </summary>
    public static void BuildScene(string name)
    {
        Type scene = typeof(Program).Assembly.GetType(name + "Scene");
        if (scene == null)
        {
            Console.Error.WriteLine("no scene " + name);
            return;
        }
        try
        {
            scene.GetMethod("Build", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    /// <summary>
    /// Reads commands until quit or the end of the input; what each prints goes to output.
    /// </summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
                return;
            output.Write(Command(line));
            output.Flush();
        }
    }

    static int logged;

    /// <summary>
    /// Runs one command and gives back what it prints; errors and warnings the scripts logged meanwhile follow.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        StringBuilder text = new StringBuilder();
        logged = Math.Min(logged, Debug.Logged.Count);
        try
        {
            switch (words[0])
            {
                case "frames":
                    Engine.Frames(words.Length > 1 ? int.Parse(words[1]) : 1);
                    break;
                case "tap":
                    text.Append(Tap(Rest(words, 1)));
                    Engine.Frame();
                    break;
                case "send":
                    text.Append(Send(words));
                    Engine.Frame();
                    break;
                case "show":
                    text.Append(Show());
                    break;
                case "swipe":
                    // A finger on the screen: down at the first point, up at the second one frame later.
                    Input.AddTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(float.Parse(words[1]), float.Parse(words[2])) });
                    Input.AddTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(float.Parse(words[3]), float.Parse(words[4])) }, 1);
                    Engine.Frames(2);
                    break;
                default:
                    text.AppendLine("commands: frames N | tap NAME | send NAME METHOD [ARG] | swipe X1 Y1 X2 Y2 | show | quit (NAME may be a path A/B; NAME#n is the n-th of that name)");
                    break;
            }
        }
        catch (Exception e)
        {
            text.AppendLine("failed: " + Failure(e));
        }
        for (; logged < Debug.Logged.Count; logged++)
        {
            string entry = Debug.Logged[logged];
            // Errors, exceptions and warnings (a server's refusal is logged as one).
            if (entry.StartsWith("error") || entry.StartsWith("exception") || entry.StartsWith("warning"))
            {
                string[] lines = entry.Split('\n');
                text.AppendLine("! " + lines[0].Trim() + (lines.Length > 1 ? " (" + lines[1].Trim() + ")" : ""));
            }
        }
        return text.ToString();
    }

    static string Failure(Exception e)
    {
        string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
        return e.GetType().Name + ": " + e.Message + (at == null ? "" : " (" + at + ")");
    }

    static string Rest(string[] words, int from) => string.Join(" ", words.Skip(from));

    /// <summary>
    /// The active object of that name (or path "A/B"), first in the hierarchy; "NAME#n" is the n-th
    /// of several of that name (1 the first), in the order `show` lists them.
    /// </summary>
    public static GameObject Find(string name)
    {
        int n = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
            name = name.Substring(0, hash);
        else
            n = 1;
        string[] path = name.TrimStart('/').Split('/');
        GameObject go = Engine.Roots.SelectMany(r => Active(r.transform)).Where(t => OnPath(t, path))
            .Skip(n - 1).Select(t => t.gameObject).FirstOrDefault();
        if (go == null)
            throw new ArgumentException("no active object " + name + (n > 1 ? "#" + n : ""));
        return go;
    }

    static System.Collections.Generic.IEnumerable<Transform> Active(Transform t)
    {
        if (!t.gameObject.activeInHierarchy)
            yield break;
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (Transform c in Active(t.GetChild(i)))
                yield return c;
    }

    static bool OnPath(Transform t, string[] path)
    {
        for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.name != path[i])
                return false;
        return true;
    }

    /// <summary>
    /// Presses the object as a touch would: pointer down, pointer up, then the click (a Button's
    /// onClick).
    /// </summary>
    public static string Tap(string name)
    {
        GameObject go = Find(name);
        PointerEventData touch = new PointerEventData { pointerPress = go };
        int handled = 0;
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) { h.OnPointerDown(touch); handled++; }
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) { h.OnPointerUp(touch); handled++; }
        foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) { h.OnPointerClick(touch); handled++; }
        return handled == 0 ? "nothing to press on " + name + "\n" : "";
    }

    /// <summary>
    /// Calls the method of that name on the object's scripts, as a button wired in the scene or an
    /// animation event would; its one argument, if any, is converted to the parameter's type.
    /// </summary>
    public static string Send(string[] words)
    {
        if (words.Length < 3)
            return "send NAME METHOD [ARG]\n";
        GameObject go = Find(words[1]);
        string arg = words.Length > 3 ? Rest(words, 3) : null;
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == words[2] && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (method == null)
                continue;
            object[] values = arg == null ? null : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
            object result;
            try
            {
                result = method.Invoke(script, values);
            }
            catch (TargetInvocationException e)
            {
                return "failed: " + Failure(e.InnerException) + "\n";
            }
            if (result is IEnumerator routine)
                script.StartCoroutine(routine);
            return "";
        }
        return "no method " + words[2] + " on " + words[1] + "\n";
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, arg, true);
        if (type == typeof(string))
            return arg;
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The active objects, indented by hierarchy, with their texts, sprites, models' materials, fill
    /// amounts and buttons; objects that show nothing and hold nothing that does are left out.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("[scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "]");
        var seen = new System.Collections.Generic.Dictionary<string, int>();
        foreach (GameObject root in Engine.Roots)
            Show(root.transform, 0, text, seen);
        return text.ToString();
    }

    static bool Show(Transform t, int depth, StringBuilder text, System.Collections.Generic.Dictionary<string, int> seen)
    {
        GameObject go = t.gameObject;
        if (!go.activeInHierarchy)
            return false;
        // The n-th active object of a name shows as NAME#n, as tap and send find it.
        seen[go.name] = seen.TryGetValue(go.name, out int n) ? ++n : n = 1;
        string own = Describe(go);
        StringBuilder below = new StringBuilder();
        bool any = false;
        for (int i = 0; i < t.childCount; i++)
            any |= Show(t.GetChild(i), depth + 1, below, seen);
        if (own.Length == 0 && !any)
            return false;
        // What shows and was moved sideways (a page slid by a swipe) gives its x.
        if (t is RectTransform rect && rect.anchoredPosition.x != 0)
            own = " [x " + rect.anchoredPosition.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]" + own;
        text.Append(new string(' ', depth * 2)).Append(go.name).Append(n > 1 ? "#" + n : "").AppendLine(own);
        text.Append(below);
        return true;
    }

    static string Describe(GameObject go)
    {
        StringBuilder s = new StringBuilder();
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case TMPro.TMP_Text tmp when tmp.text.Length > 0:
                    s.Append(" \"").Append(tmp.text).Append('"');
                    break;
                case Text t when t.text.Length > 0:
                    s.Append(" \"").Append(t.text).Append('"');
                    break;
                case Renderer r when r.sharedMaterial != null && r.sharedMaterial.name != go.name:
                    // The art a model wears (the hero's equipped pieces).
                    s.Append(" [material ").Append(r.sharedMaterial.name).Append(']');
                    break;
                case Image image:
                    if (image.sprite != null)
                        s.Append(" [sprite ").Append(image.sprite.name).Append(']');
                    if (image.fillAmount < 1f)
                        s.Append(" [fill ").Append(image.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
                    break;
            }
        }
        if (go.GetComponents<IPointerClickHandler>().Length > 0 || go.GetComponents<IPointerDownHandler>().Length > 0)
            s.Append(" [button]");
        return s.ToString();
    }
}
