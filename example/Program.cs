// The start: does the Unity player's part. It starts the stand-in of the game's web API, registers
// the scenes, loads MainMenu, runs frames in real time and turns each typed line into a click.
//   dotnet run --project example -- [--location CC] [--message "TEXT|LINK"]... [--title KEY=VALUE]...
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        using (WebApiServer api = new WebApiServer())
        {
            // Arguments are read as flag and value pairs. A last flag with no value after it is
            // dropped by the i + 1 bound, and an unknown flag is skipped together with its value.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                // Each pair's value is split before its flag is checked. --title splits on the
                // first '=' and every other flag on the first '|', into at most two parts, so
                // "KEY=a=b" gives key "KEY" and value "a=b".
                string[] pair = args[i + 1].Split(args[i] == "--title" ? '=' : '|', 2);
                if (args[i] == "--location")
                    api.location = args[i + 1];
                if (args[i] == "--message")
                    api.messages.Add(new[] { pair[0], pair.Length > 1 ? pair[1] : "" });
                if (args[i] == "--title")
                    PlayFabClientAPI.titleData[pair[0]] = pair.Length > 1 ? pair[1] : "";
            }
            // This must come before the MainMenu scene is built, because MainMenu copies apiUrl
            // into its APIManager at build time.
            Scenes.apiUrl = api.url;
            Scenes.Register();
            Host host = new Host(true);
            Application.LoadLevel("MainMenu");
            // One Moment (15 frames at 1/60 s) lets the first scene settle before anything is
            // printed.
            host.Frames(Host.Moment);
            // The dictionary of shown texts starts empty, so this first Print lists every
            // non-empty Text and InputField.
            host.Print();
            string line;
            // Input ends when ReadLine returns null, which leaves the using block and disposes the
            // server.
            while ((line = Console.ReadLine()) != null)
                host.Run(line);
        }
    }
}

// Turns typed lines into calls, runs frames and prints the texts that changed.
public class Host
{
    public const float Frame = 1f / 60f;
    public const float Moment = 0.25f;
    readonly bool realTime;
    /// <summary>
    /// Components are keyed by reference, so two components count as the same only if they are the
    /// same object.
    /// </summary>
    readonly Dictionary<Component, string> shown = new Dictionary<Component, string>(ReferenceEqualityComparer.Instance);

    public Host(bool realTime)
    {
        this.realTime = realTime;
    }

    public void Frames(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The small epsilon absorbs float rounding, so 0.25 s gives exactly 15 frames rather than
        // 14. A time of 0 runs no frame.
        for (int i = 1; i * Frame <= seconds + 0.0001f; i++)
        {
            Engine.Step(Frame);
            // The loop sleeps only when it is ahead of the wall clock. Slow steps are not made up
            // for; the next frames simply run back to back.
            if (realTime && clock.Elapsed.TotalSeconds < i * Frame)
                Thread.Sleep(TimeSpan.FromSeconds(i * Frame - clock.Elapsed.TotalSeconds));
        }
    }

    // <object> <member> [value], load <scene>, key <KeyCode>, wait <seconds>, show <object>
    public void Run(string line)
    {
        // The split keeps at most three words, so the value keeps its spaces: "txtName text Hello
        // world" gives the value "Hello world".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank or one-word line is ignored, and nothing is printed for it.
        if (words.Length < 2)
            return;
        float seconds = Moment;
        try
        {
            if (words[0] == "load")
                Application.LoadLevel(words[1]);
            else if (words[0] == "key")
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
            else if (words[0] == "wait")
                seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
            else if (words[0] == "show")
            {
                Show(string.Join(" ", words.Skip(1)));
                // Show runs no frames, so inspecting an object never advances the game.
                seconds = 0;
            }
            else
                Call(words[0], words[1], words.Length > 2 ? words[2] : null);
            // Frames run only when the command did not throw. After an error, the time does not
            // move.
            Frames(seconds);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        // Print runs after errors too, so text changes from earlier frames are still reported.
        Print();
    }

    // Sets the field or property of that name on the object's components, or calls the method.
    static void Call(string objectName, string member, string value)
    {
        // Unity's GameObject.Find returns only active objects, so an inactive one reports as
        // missing here.
        GameObject go = GameObject.Find(objectName);
        if (go == null)
        {
            Console.WriteLine("No active object " + objectName);
            return;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
        // Components are tried in order. The first one with a public instance field or writable
        // property of that name is set and ends the call, and on one component a field wins over a
        // property.
        foreach (Component c in go.GetComponents<Component>())
        {
            FieldInfo field = c.GetType().GetField(member, flags);
            PropertyInfo property = c.GetType().GetProperty(member, flags);
            if (field != null)
            {
                // A missing value is parsed from the empty string.
                field.SetValue(c, Engine.Parse(value ?? "", field.FieldType));
                return;
            }
            if (property != null && property.CanWrite)
            {
                property.SetValue(c, Engine.Parse(value ?? "", property.PropertyType));
                return;
            }
        }
        // If no component has the member, it is treated as a method name: SendMessage passes the
        // value, which may be null, as its argument.
        go.SendMessage(member, value);
    }

    // Prints what a player sees of the object, inactive ones too, and of its engine, UI and AC
    // components; the game's own scripts are left out.
    static void Show(string objectName)
    {
        // All loaded objects are searched, inactive ones included. The stable OrderBy puts active
        // objects first, so an active object wins over an inactive one with the same name.
        GameObject go = Resources.FindObjectsOfTypeAll<GameObject>().OrderBy(o => !o.activeInHierarchy).FirstOrDefault(o => o.name == objectName);
        if (go == null)
        {
            Console.WriteLine("No object " + objectName);
            return;
        }
        Transform t = go.transform;
        List<string> seen = new List<string> { go.name, go.activeInHierarchy ? "active" : "inactive", "tag " + go.tag,
            "position " + Numbers(t.position.x, t.position.y, t.position.z), "angles " + Numbers(t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z),
            "scale " + Numbers(t.localScale.x, t.localScale.y, t.localScale.z) };
        foreach (Component c in go.GetComponents<Component>())
        {
            // A component that is a Graphic is read as one before the SpriteRenderer case is
            // tried.
            Color? color = c is Graphic ? ((Graphic)c).color : c is SpriteRenderer ? ((SpriteRenderer)c).color : (Color?)null;
            if (color != null)
                seen.Add(c.GetType().Name + (c is Image ? " " + (((Image)c).sprite == null ? "no sprite" : ((Image)c).sprite.name) : "")
                    + " colour " + Numbers(color.Value.r, color.Value.g, color.Value.b, color.Value.a));
            if (c is Button)
                seen.Add("Button interactable " + ((Button)c).interactable);
            if (c is Toggle)
                seen.Add("Toggle isOn " + ((Toggle)c).isOn);
            Animator animator = c as Animator;
            if (animator != null)
                seen.Add("Animator speed " + Numbers(animator.speed) + string.Concat(animator.parameters.Select(p => " " + p.name + " " + Numbers(animator.GetFloat(p.name)))));
            AudioSource audio = c as AudioSource;
            if (audio != null)
                seen.Add("AudioSource " + (audio.clip == null ? "no clip" : audio.clip.name) + (audio.loop ? " loop" : "") + (audio.isPlaying ? " playing" : " stopped"));
            if (c is AC.Char)
                seen.Add("Char " + ((AC.Char)c).charState + " " + ((AC.Char)c).walkAnimSprite);
        }
        Console.WriteLine(string.Join(", ", seen));
    }

    static string Numbers(params float[] values)
    {
        // At most two decimals are shown and trailing zeros are dropped: 2f becomes "2", 1.5f
        // becomes "1.5" and 0.333f becomes "0.33".
        return "(" + string.Join(" ", values.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
    }

    // Prints each Text and InputField whose text changed.
    public void Print()
    {
        // FindObjectsOfType returns only active objects, so texts under inactive parents are not
        // checked.
        IEnumerable<Component> texts = UnityEngine.Object.FindObjectsOfType<Text>().Cast<Component>().Concat(UnityEngine.Object.FindObjectsOfType<InputField>());
        foreach (Component c in texts)
        {
            string text = c is Text ? ((Text)c).text : ((InputField)c).text;
            string before;
            // A component already recorded prints only when its text differs. One seen for the
            // first time prints only if its text is not empty.
            if (shown.TryGetValue(c, out before) ? before != text : text != "")
                Console.WriteLine(c.name + ": " + text);
            // The text is recorded even when it has not changed, so the next Print compares
            // against this frame.
            shown[c] = text;
        }
    }
}
