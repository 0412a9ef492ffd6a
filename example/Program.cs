// The start: does the engine's part. It builds each scene that the game loads, loads Title, runs
// frames and reads typed input, a line at a time, until Application.Quit, quit or the end of input,
// and then ends the app as the engine does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool ended = false;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lines.Enqueue(line);
            Volatile.Write(ref ended, true);
        });
        reader.IsBackground = true;
        reader.Start();

        Engine.LoadNow("Title");
        float waitUntil = 0;
        while (!Engine.QuitRequested)
        {
            Engine.Frame();
            if (Time.time < waitUntil)
                continue;
            string command;
            if (lines.TryDequeue(out command))
            {
                if (command.Trim() == "quit")
                    break;
                try
                {
                    waitUntil = Time.time + Command(command);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Cannot do '" + command + "': " + e.Message);
                }
            }
            else if (Volatile.Read(ref ended) && lines.IsEmpty)
            {
                break;
            }
        }
        Engine.End();
    }

    // Carries out one typed line; gives the seconds to run frames before the next one.
    public static float Command(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return 0;
        switch (words[0])
        {
            case "show":
                Console.Write(Show());
                return 0;
            case "wait":
                return float.Parse(words[1], CultureInfo.InvariantCulture);
            case "key":
                Engine.PressKey(words[1] == "escape" ? KeyCode.Escape : KeyCode.None);
                return 0;
            case "type":
                Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
                return 0;
            case "scroll":
                string[] xy = words[2].Split(' ');
                GameObject scrolled = Find(words[1]);
                scrolled.GetComponent<ScrollRect>().normalizedPosition = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                Send(scrolled, "OnDrag", null);
                Send(scrolled, "DragEnd", null);
                return 0;
        }
        GameObject target = Find(words[0]);
        if (target == null || words.Length < 2)
            Console.Error.WriteLine("No active object '" + words[0] + "', or no method named");
        else if (!Send(target, words[1], words.Length > 2 ? words[2] : null))
            Console.Error.WriteLine("'" + words[0] + "' has no method " + words[1]);
        return 0;
    }

    // The newest active object of that name.
    public static GameObject Find(string name)
    {
        return Engine.Objects.LastOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    // Calls the method as a button or a field's event would, the argument converted to its parameter.
    static bool Send(GameObject target, string method, string argument)
    {
        foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null)
                continue;
            ParameterInfo[] parameters = info.GetParameters();
            try
            {
                object value = null;
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    if (typeof(Component).IsAssignableFrom(type))
                        value = Find(argument).GetComponents<Component>().First(c => type.IsInstanceOfType(c));
                    else
                        value = Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
                }
                target.SendMessage(method, value);
            }
            catch (Exception e)
            {
                Debug.LogError((e.InnerException ?? e).ToString());
            }
            return true;
        }
        return false;
    }

    // Each active text as "object: text" (an input field's in brackets), then the active panels and popups,
    // in the order of the hierarchy: each root in turn, children in sibling order.
    public static string Show()
    {
        List<string> lines = new List<string>();
        List<string> panels = new List<string>();
        List<GameObject> objects = Engine.Objects.Where(go => go.transform.parent == null).ToList();
        for (int i = 0; i < objects.Count; i++)
        {
            GameObject go = objects[i];
            for (int child = go.transform.childCount - 1; child >= 0; child--)
                objects.Insert(i + 1, go.transform.GetChild(child).gameObject);
            if (!go.activeInHierarchy)
                continue;
            Text text = go.GetComponent<Text>();
            if (text != null && text.text.Length > 0)
                lines.Add(go.name + ": " + text.text);
            InputField input = go.GetComponent<InputField>();
            if (input != null)
                lines.Add(go.name + ": [" + input.text + "]");
            if (text == null && (go.name.Contains("Panel") || go.name.Contains("Popup")))
                panels.Add(go.name);
        }
        lines.Add("[" + string.Join(", ", panels) + "]");
        return string.Join(Environment.NewLine, lines) + Environment.NewLine;
    }
}
