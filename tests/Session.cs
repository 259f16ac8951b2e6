// Drives the game through the example, as a player would: a new data folder, saved progress
// written into it first where a test needs that, then the example's commands. Each Run returns
// what the game printed meanwhile.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    public readonly string Folder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();
    Game game;

    /// <summary>Starts the game, on saved preferences given as Key=Value lines.</summary>
    public Session(params string[] saved)
    {
        if (saved.Length > 0) File.WriteAllLines(Path.Combine(Folder, "PlayerPrefs.txt"), saved);
        Restart();
    }

    /// <summary>Starts the app again on the same data folder.</summary>
    public void Restart() => game = new Game(Folder, output);

    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var command in commands) game.Command(command);
        var printed = output.ToString().Substring(from);
        Assert.DoesNotContain("Exception", printed);
        return printed;
    }

    /// <summary>From the start screen to the menu, then Play: level select on page 1.</summary>
    public string ToLevelSelect() => Run("wait 2.1", "click MainMenuUIController.onClickPlay");

    /// <summary>Starts the game on saved preferences and plays level number (from 1) from level select.</summary>
    public static Session AtLevel(int number, params string[] saved)
    {
        var session = new Session(saved);
        session.ToLevelSelect();
        session.Play(number);
        return session;
    }

    /// <summary>Starts level number (from 1) on level select and lets it begin.</summary>
    public string Play(int number) => Run("click LevelSelectUIController.onClickLevel " + number, "wait 0.1");

    /// <summary>Takes the ball through both checkpoints, which ends the level, and lets the finish panel start.</summary>
    public string Finish() => Run("enter Ball Checkpoint1", "enter Ball Checkpoint2", "wait 0.02");

    public string Pref(string key) =>
        File.ReadAllLines(Path.Combine(Folder, "PlayerPrefs.txt")).Where(l => l.StartsWith(key + "=")).Select(l => l.Substring(key.Length + 1)).SingleOrDefault();

    /// <summary>The text of the active object of that name.</summary>
    public static string Shown(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    /// <summary>The saved time of the lives timer, that many seconds ago.</summary>
    public static string SavedTime(double secondsAgo) => "TimeString=" + DateTime.Now.AddSeconds(-secondsAgo).ToBinary();

    public void Dispose() => Directory.Delete(Folder, true);
}

/// <summary>A store that pays, which only test code may supply: each purchase is handed back to
/// the game's Purchaser as bought.</summary>
public class PayingStore : IStoreController, IExtensionProvider
{
    public ProductCollection products { get; } = new ProductCollection(new[]
    {
        new Product(Purchaser.PRODUCT_INFINITY_LIFES),
        new Product(Purchaser.PRODUCT_SKIP_LEVEL)
    });

    public void InitiatePurchase(Product product) => Purchaser.instance.ProcessPurchase(new PurchaseEventArgs(product));

    public T GetExtension<T>() => default;

    public static void Open()
    {
        var store = new PayingStore();
        Purchaser.instance.OnInitialized(store, store);
    }
}
