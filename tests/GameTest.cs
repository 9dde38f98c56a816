using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the game in a fresh temporary folder holding the start's data files, through
/// the start's own scene builders and typed commands, and fails on any error the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string home = Directory.GetCurrentDirectory();
    readonly TextWriter console = Console.Out;
    /// <summary>What the game and the host printed.</summary>
    protected readonly StringWriter Output = new StringWriter();
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "cardgame-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(Folder);
        foreach (var file in new[] { "cards.json", "CardsSavePossessions.txt" })
            File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(Folder, file));
        Directory.SetCurrentDirectory(Folder);
        Console.SetOut(Output);
        Engine.Reset();
        foreach (var f in typeof(global).GetFields(BindingFlags.Static | BindingFlags.Public))
            if (f.Name != nameof(global.AllCardsPrefabs)) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        global.AllCardsPrefabs.Clear();
        UnityEngine.Random.InitState(7);
    }

    protected static void Start(string scene) => Program.Start(scene);

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Program.Run(line);
    }

    protected static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>The first active card with that tag whose data asset has that name.</summary>
    protected static GameObject Card(string name, string tag) => Cards(name, tag).First();

    protected static IEnumerable<GameObject> Cards(string name, string tag) => Engine.Objects.Where(o => o.CompareTag(tag) && o.activeInHierarchy
        && BaseOf(o)?.name.StartsWith(name) == true);

    /// <summary>The data asset of the card's script (its Base), or null.</summary>
    protected static ScriptableObject BaseOf(GameObject card) => card.GetComponents<MonoBehaviour>()
        .Select(c => c.GetType().GetField("Base")?.GetValue(c)).OfType<ScriptableObject>().FirstOrDefault();

    /// <summary>Types the command on that object: a click or a button.</summary>
    protected static void Click(GameObject o, string command) => Run($"#{o.id} {command}");

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.SetCurrentDirectory(home);
        Directory.Delete(Folder, true);
        Assert.Empty(Engine.Errors);
    }
}
