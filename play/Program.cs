using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part (assets, scenes, player loop) and takes typed commands as the
/// user's clicks and keys, one per line, each followed by one frame.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Start(args.Length > 0 ? string.Join(" ", args) : "MainMenu");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Loads the assets once, builds the scene and runs its first frame.</summary>
    public static void Start(string scene)
    {
        Assets.Load();
        Scenes.Register();
        Engine.StartScene(scene);
        Engine.RunFrame();
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            if (words[0] == "key") Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
            else if (words[0] == "wait") Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words[0] == "show" && words.Length > 1) Show(Find(words[1]) ?? throw new ArgumentException("no active object " + words[1]));
            else if (words[0] == "show") Show(null);
            else if (words.Length >= 2) Act(words);
        }
        catch (Exception e) when (!(e is TargetInvocationException))
        {
            Console.WriteLine("bad command: " + e.Message);
        }
        Engine.RunFrame();
    }

    /// <summary>An active scene object, by name or by #id.</summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && (o.name == name || "#" + o.id == name));

    // Calls a public method of the object's first component that has it, or sets a public field or property.
    static void Act(string[] words)
    {
        var target = Find(words[0]);
        if (target == null)
        {
            Console.WriteLine("no active object " + words[0]);
            return;
        }
        string[] args = words.Skip(2).ToArray();
        foreach (var c in target.GetComponents<Component>())
        {
            var method = c.GetType().GetMethods().FirstOrDefault(m => m.Name == words[1] && args.Length <= m.GetParameters().Length
                && args.Length >= m.GetParameters().Count(p => !p.HasDefaultValue));
            if (method != null)
            {
                var parameters = method.GetParameters();
                object[] values = parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                try { method.Invoke(c, values); }
                catch (TargetInvocationException e) { Engine.Report(e); }
                return;
            }
            var member = (MemberInfo)c.GetType().GetField(words[1]) ?? c.GetType().GetProperty(words[1]);
            if (member != null)
            {
                string text = string.Join(" ", args);
                if (member is FieldInfo f) f.SetValue(c, Parse(text, f.FieldType));
                else ((PropertyInfo)member).SetValue(c, Parse(text, ((PropertyInfo)member).PropertyType));
                return;
            }
        }
        Console.WriteLine($"no method or field {words[1]} on {words[0]}");
    }

    static object Parse(string text, Type type) => type == typeof(string) ? text
        : type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

    /// <summary>
    /// Prints the active objects (all, or under one) one line each: id, name, tag, place, and what
    /// a person would read on it. A child with nothing under it and no script of the game is read
    /// on its parent's line, as Field=value, or as its bare name when it is a plain shown part.
    /// </summary>
    static void Show(GameObject root)
    {
        foreach (var o in root != null ? new[] { root } : Engine.Objects.Where(o => o.transform.parent == null).ToArray())
            Print(o, 0);
    }

    static void Print(GameObject o, int depth)
    {
        if (!o.activeSelf) return;
        var t = o.transform;
        var children = Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).ToList();
        var line = $"{new string(' ', depth * 2)}#{o.id} {o.name}" + (o.tag != "Untagged" ? $" [{o.tag}]" : "") + $" pos {t.position}";
        if (t.eulerAngles.magnitude > 0.01f) line += $" rot {t.eulerAngles}";
        if (Scaled(t)) line += $" scale {t.localScale}";
        line += Read(o);
        foreach (var c in children.Where(c => !OwnLine(c.gameObject)))
        {
            string value = Read(c.gameObject);
            if (Scaled(c)) value += $" scale {c.localScale}";
            if (value != "") line += $" {c.name}={value.Trim()}";
            else if (c.gameObject.GetComponents<Component>().Length == 1) line += " " + c.name;
        }
        Console.WriteLine(line);
        foreach (var c in children.Where(c => OwnLine(c.gameObject))) Print(c.gameObject, depth + 1);
    }

    static bool Scaled(Transform t) => (t.localScale - new Vector3(1, 1, 1)).magnitude > 0.01f;

    static bool OwnLine(GameObject o) => Enumerable.Range(0, o.transform.childCount).Any(i => o.transform.GetChild(i).gameObject.activeSelf)
        || o.GetComponents<MonoBehaviour>().Any(c => c.GetType().Assembly != typeof(Text).Assembly);

    static string Read(GameObject o)
    {
        string s = "";
        foreach (var c in o.GetComponents<Component>())
        {
            if (c is Text text && !string.IsNullOrEmpty(text.text)) s += $" \"{text.text}\"";
            if (c is InputField input && input.text != "") s += $" \"{input.text}\"";
            if (c is Image image && image.sprite) s += " " + image.sprite.name;
            if (c is Dropdown d && d.options.Count > 0) s += $" [{d.options[d.value].text}]";
            if (c is ParticleSystem p && p.isPlaying) s += " playing";
        }
        return s;
    }
}
