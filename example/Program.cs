// The host's part only: it starts the stand-in engine with Application.dataPath at Assets/ and the
// page URL from the optional first argument, calls the game's start, and runs frames while it reads commands from standard input:
//   wait SECONDS | call Type.Method [args] | tap NAME | tap X Y | drag X1 Y1 X2 Y2 [button]
//   scroll D | key NAME | screen | quit
// A GameObject argument names an object under the canvas, one whose parent is active first.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Zensator.DinoHiddenObject;

static class Program
{
    static int Main(string[] args)
    {
        Player.EchoLog = true;
        Player.SetDataPath(FindAssets());
        if (args.Length > 0)
            Player.SetAbsoluteURL(args[0]);
        DhoStart.Build();
        Player.RunFrame();

        string line;
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(words))
                    break;
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e is TargetInvocationException t ? t.InnerException : e).Message);
            }
        }
        return 0;
    }

    static string FindAssets()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "Data")))
                    return Path.Combine(dir.FullName, "Assets");
        throw new DirectoryNotFoundException("Assets/");
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static bool Run(string[] w)
    {
        switch (w[0])
        {
        case "quit":
            return false;
        case "wait":
            Player.RunSeconds(Number(w[1]));
            break;
        case "call":
            Call(w[1], w.Skip(2).ToArray());
            Player.RunFrame();
            break;
        case "tap":
            Vector3 at = w.Length > 2 ? new Vector3(Number(w[1]), Number(w[2])) : ScreenPosition(w[1]);
            Player.SetMouse(at);
            Player.PressMouse(0);
            Player.RunFrame();
            Player.ReleaseMouse(0);
            Player.RunFrame();
            break;
        case "drag":
            int button = w.Length > 5 ? int.Parse(w[5]) : 0;
            Vector3 from = new Vector3(Number(w[1]), Number(w[2])), to = new Vector3(Number(w[3]), Number(w[4]));
            // A real mouse reaches the start point before it presses.
            Player.SetMouse(from);
            Player.RunFrame();
            Player.PressMouse(button);
            Player.RunFrame();
            for (int i = 1; i <= 10; i++)
            {
                Player.SetMouse(from + (to - from) * (i / 10f));
                Player.RunFrame();
            }
            Player.ReleaseMouse(button);
            Player.RunFrame();
            break;
        case "scroll":
            Player.Scroll(Number(w[1]));
            Player.RunFrame();
            break;
        case "key":
            Player.PressKey(Enum.Parse<KeyCode>(w[1]));
            Player.RunFrame();
            break;
        case "screen":
            Print(DhoRoot.Instance.Manager.MainCanvas.transform, 0);
            break;
        default:
            Console.WriteLine("! unknown command");
            break;
        }
        return true;
    }

    // The click of the button wired to Type.Method, on the active instance.
    static void Call(string target, string[] args)
    {
        string[] parts = target.Split('.');
        Type type = typeof(DhoRoot).Assembly.GetTypes().First(t => t.Name == parts[0]);
        var instances = (UnityEngine.Object[])typeof(UnityEngine.Object).GetMethod("FindObjectsOfType").MakeGenericMethod(type).Invoke(null, null);
        if (instances.Length == 0)
            throw new InvalidOperationException($"no active {parts[0]}");
        MethodInfo method = type.GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        method.Invoke(instances[0], values);
    }

    static object Convert(string word, Type type)
    {
        if (type == typeof(GameObject))
            return DhoRoot.Instance.Manager.MainCanvas.GetComponentsInChildren<Transform>(true)
                .Where(t => t.name == word).OrderBy(t => !t.parent.gameObject.activeInHierarchy).FirstOrDefault()?.gameObject
                ?? throw new InvalidOperationException($"no {word}");
        if (type.IsEnum)
            return Enum.Parse(type, word);
        return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    // A level's object as its screen's camera sees it, else a UI object where it stands.
    static Vector3 ScreenPosition(string name)
    {
        foreach (DhoStageGameScreen screen in UnityEngine.Object.FindObjectsOfType<DhoStageGameScreen>())
            foreach (Transform t in screen.GetComponentsInChildren<Transform>())
                if (t.name == name)
                {
                    Vector3 p = screen.UnityCamera.WorldToScreenPoint(t.position);
                    return new Vector3(p.x, p.y);
                }
        GameObject go = GameObject.Find(name) ?? throw new InvalidOperationException($"no active {name}");
        return go.transform.position;
    }

    static void Print(Transform node, int depth)
    {
        if (!node.gameObject.activeSelf)
            return;
        Text text = node.GetComponent<Text>();
        Console.WriteLine(new string(' ', depth * 2) + node.name + (text != null && text.text.Length > 0 ? ": " + text.text : ""));
        foreach (Transform child in node)
            Print(child, depth + 1);
    }
}
