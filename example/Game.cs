// The host's part: starts the game on a data folder, runs the player loop and turns typed
// commands into the player's touches, the device's buttons and the physics contacts. It prints
// what the game shows and logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Game
{
    /// <summary>
    /// Filled on the first construction of a Game with every settable static field of the scripts'
    /// assembly and its value at that moment; each later construction writes those values back, so
    /// a second game in the same process starts as the first did.
    /// </summary>
    static Dictionary<FieldInfo, object> firstValues;

    public static int Main(string[] args)
    {
        // Exactly one argument, the data folder, is accepted; anything else prints the usage and
        // exits with 2.
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Example DATA_FOLDER   (commands on standard input)");
            return 2;
        }
        var game = new Game(args[0], Console.Out);
        string line;
        while (!game.Ended && (line = Console.ReadLine()) != null) game.Command(line);
        return 0;
    }

    public Game(string dataFolder, TextWriter output)
    {
        // Runs before Engine.Start so that the scripts' start-up code sees first values rather
        // than what an earlier Game left behind.
        ResetStatics();
        Engine.Out = output;
        Directory.CreateDirectory(dataFolder);
        Engine.Start(dataFolder, Scenes.Start, Scenes.Menu, Scenes.Level);
    }

    public bool Ended => Engine.Quitting;

    /// <summary>A fresh start of the app: the scripts' static fields take their first values again.</summary>
    static void ResetStatics()
    {
        // Every type in the assembly that holds StudioScreen is searched, public and private
        // static fields alike; consts and readonly fields are left out.
        var fields = typeof(StudioScreen).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (firstValues is null) firstValues = fields.ToDictionary(f => f, f => f.GetValue(null));
        else foreach (var (field, value) in firstValues) field.SetValue(null, value);
    }

    public void Command(string line)
    {
        // Words are split on single spaces with empty entries dropped, so "  wait   1" reads as
        // two words; tabs are not separators.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            // A frame runs only when Act asks for one and the command did not quit the game.
            if (Act(words) && !Ended) Engine.Frame();
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Engine.Print("cannot read: " + line);
        }
    }

    /// <summary>Does what the command says; true when a frame follows it.</summary>
    bool Act(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Seconds are turned into whole frames, rounded: if a frame lasts 0.02 s, "wait 1"
                // runs 50 frames and "wait 0.005" runs none; it stops early if the game quits and
                // asks for no further frame.
                for (int n = (int)Math.Round(Number(words[1]) / Engine.FrameSeconds); n > 0 && !Ended; n--) Engine.Frame();
                return false;
            case "click":
                // "click T.M 3" calls M with 3; without the third word M must take no argument.
                return Click(words[1], words.Length > 2 ? int.Parse(words[2]) : (int?)null);
            case "press":
                Input.Finger(TouchPhase.Began, Number(words[1]), Number(words[2]));
                return true;
            case "drag":
                Input.Finger(TouchPhase.Moved, Number(words[1]), Number(words[2]));
                return true;
            case "release":
                // The finger is lifted where the last press or drag left it.
                Input.Finger(TouchPhase.Ended, Input.mousePosition.x, Input.mousePosition.y);
                return true;
            case "back":
                Input.Back();
                return true;
            case "hit":
            case "enter":
                return Contact(words);
            case "dialog":
                // Buttons are numbered from 1 in the printed dialog; a wrong number or no open
                // dialog prints a note and runs no frame.
                if (MobileNativePopups.Press(int.Parse(words[1]))) return true;
                Engine.Print("no open dialog has button " + words[1]);
                return false;
            case "pause":
            case "resume":
                // "pause" sends true and "resume" false; no frame follows.
                Engine.SendToAll("OnApplicationPause", words[0] == "pause");
                return false;
            case "show":
                Show();
                return false;
            case "prefs":
                // Prints the saved file line by line as it is on disk, or nothing if no value has
                // been saved yet.
                if (File.Exists(PlayerPrefs.FilePath)) foreach (var saved in File.ReadAllLines(PlayerPrefs.FilePath)) Engine.Print(saved);
                return false;
            case "quit":
                Application.Quit();
                return false;
            default:
                Engine.Print("unknown command: " + words[0]);
                return false;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Presses the button wired to a public method of the active object holding that component.</summary>
    static bool Click(string target, int? number)
    {
        // The last dot splits the target, so "MainMenuUIController.Play" gives the type
        // "MainMenuUIController" and the method "Play", and a namespaced type name keeps its inner
        // dots.
        int dot = target.LastIndexOf('.');
        var type = dot < 0 ? null : typeof(StudioScreen).Assembly.GetType(target.Substring(0, dot));
        // Only the first object found is used when several hold the component.
        var holder = type is null ? null : Object.FindObjectsOfType(type).FirstOrDefault();
        if (holder is null)
        {
            Engine.Print("no active object holds " + (dot < 0 ? target : target.Substring(0, dot)));
            return false;
        }
        var method = type.GetMethod(target.Substring(dot + 1), BindingFlags.Public | BindingFlags.Instance);
        // The method's parameter count must match: none without a number, exactly one with it.
        if (method is null || method.GetParameters().Length != (number is null ? 0 : 1))
        {
            Engine.Print("no button is wired to " + target + (number is null ? "" : " " + number));
            return false;
        }
        try
        {
            method.Invoke(holder, number is null ? null : new object[] { number.Value });
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown by the button's method is logged as an error and the click still
            // counts, so a frame still follows.
            Debug.LogError(e.InnerException.ToString());
        }
        return true;
    }

    /// <summary>hit A B [NX NY]: a collision with contact normal N; enter A B: A enters B's trigger.</summary>
    static bool Contact(string[] words)
    {
        var a = GameObject.Find(words[1]);
        var b = GameObject.Find(words[2]);
        if (a is null || b is null)
        {
            Engine.Print("no active object is named " + (a is null ? words[1] : words[2]));
            return false;
        }
        if (words[0] == "hit")
        {
            // Both NX and NY are needed; with only one given, the normal stays (0, 1).
            var normal = words.Length > 4 ? new Vector2(Number(words[3]), Number(words[4])) : new Vector2(0, 1);
            // Each side gets a collision naming the other, with opposite normals: "hit Ball
            // RedObstacle 0 1" gives Ball (0, 1) and RedObstacle (0, -1).
            a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, contacts = new[] { new ContactPoint2D { normal = normal } } });
            b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, contacts = new[] { new ContactPoint2D { normal = normal * -1 } } });
            return true;
        }
        // B's Collider2D is the trigger that A is told it entered.
        var trigger = b.GetComponent<Collider2D>();
        if (trigger is null)
        {
            Engine.Print(words[2] + " has no trigger");
            return false;
        }
        a.SendMessage("OnTriggerEnter2D", trigger);
        var collider = a.GetComponent<Collider2D>();
        // B hears of the entry only when A has a Collider2D of its own to pass.
        if (collider is not null) b.SendMessage("OnTriggerEnter2D", collider);
        return true;
    }

    /// <summary>Each active object with a Text, Image or RawImage: its path, and what it shows.</summary>
    static void Show()
    {
        // Every Behaviour found is tried; those that are not Text, Image or RawImage give null and
        // print nothing.
        foreach (var shown in Object.FindObjectsOfType(typeof(Behaviour)))
        {
            string what = shown switch
            {
                Text text => text.text,
                Image image => (image.overrideSprite ?? image.sprite)?.name ?? "(none)",
                RawImage raw => raw.texture?.name ?? "(none)",
                _ => null
            };
            if (what is not null) Engine.Print(Path(((Component)shown).transform) + ": " + what);
        }
    }

    /// <summary>
    /// Builds the path from the root down, such as "Canvas/PlayMode/Time".
    /// </summary>
    static string Path(Transform t) => t.parent is null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
