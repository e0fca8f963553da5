/*
 * Turns each typed line into actions on PlayerLoop. Run echoes the line, splits it on spaces, and
 * sends a lone word to RunWord and longer lines to RunWithArguments. Their handlers advance the
 * loop by fixed frames, set keys, call component methods through reflection, move sliders, make or
 * end contacts, or print state through Format. Any handler returning false makes Run print the
 * unknown-command line. Time only moves through Frames: slider changes a value without running a
 * frame, while click, touch, bump, part and press each add one frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands: each runs frames of the player loop or gives it input, and what it shows is
/// written to the output.
/// </summary>
public class Commands
{
    /// <summary>
    /// Seconds of game time per simulated frame; wait divides by it, so wait 1 runs 50 frames.
    /// </summary>
    public const float FrameStep = 0.02f;

    /// <summary>
    /// Every echo, result and error goes here; Program passes Console.Out.
    /// </summary>
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Runs one command line; false once the run should end.
    /// </summary>
    public bool Run(string line)
    {
        // Echoing first keeps each result under the command that made it, even for blank or
        // unknown lines.
        output.WriteLine("> " + line);
        // Only spaces separate words and empty entries are dropped, so a blank line does nothing
        // and still returns true.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        // rest is everything after the command word, with outer spaces removed and inner ones
        // kept: for "click GameController.Pause" it is "GameController.Pause".
        string rest = line.Trim().Substring(words[0].Length).Trim();
        // A lone word such as wait, which needs an argument, goes to RunWord and is reported
        // unknown.
        bool done = words.Length == 1 ? RunWord(words[0]) : RunWithArguments(words, rest);
        if (!done)
        {
            output.WriteLine("unknown command or name: " + line.Trim());
        }
        // quit ends the run even with extra words, which are reported unknown first; the run also
        // ends once PlayerLoop.quitRequested is set.
        return words[0] != "quit" && !PlayerLoop.quitRequested;
    }

    bool RunWord(string command)
    {
        switch (command)
        {
            case "frame":
                Frames(1);
                return true;
            case "show":
                Show();
                return true;
            case "quit":
                // quit takes effect through Run's return value; returning true here only keeps the
                // unknown message away.
                return true;
        }
        return false;
    }

    bool RunWithArguments(string[] words, string rest)
    {
        KeyCode key;
        switch (words[0])
        {
            case "wait":
                float seconds;
                // Invariant culture, so 0.5 parses the same on any machine; unparsable text makes
                // the command unknown.
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    return false;
                }
                // Rounds to the nearest frame count; a negative time gives a negative count, and
                // Frames then runs nothing.
                Frames((int)Math.Round(seconds / FrameStep));
                return true;
            case "hold":
            case "release":
            case "press":
                // Enum.TryParse also accepts numbers and comma lists, so IsDefined keeps only real
                // KeyCode members; matching is case-sensitive, and None is refused.
                if (!Enum.TryParse(rest, out key) || !Enum.IsDefined(key) || key == KeyCode.None)
                {
                    return false;
                }
                PlayerLoop.SetKey(key, words[0] != "release");
                if (words[0] == "press")
                {
                    // press holds the key for exactly one frame, then lifts it without running
                    // another frame.
                    Frames(1);
                    PlayerLoop.SetKey(key, false);
                }
                return true;
            case "click":
                return Click(rest);
            case "slider":
                // The slider name and the value must each be one word, so exactly three words are
                // needed; rest is not used.
                return words.Length == 3 && MoveSlider(words[1], words[2]);
            case "touch":
            case "bump":
            case "part":
                // Both object names must be single words; a name containing spaces cannot be
                // reached by these commands.
                return words.Length == 3 && Contact(words[0], words[1], words[2]);
            case "inspect":
                return Inspect(rest);
        }
        return false;
    }

    void Frames(int count)
    {
        // Stops early once quitRequested is set, so no further frame runs after the game asked to
        // quit.
        for (int i = 0; i < count && !PlayerLoop.quitRequested; i++)
        {
            PlayerLoop.Frame(FrameStep);
        }
    }

    static GameObject Named(string name)
    {
        // Exact, case-sensitive match; with duplicate names the first in PlayerLoop.Objects wins,
        // and null means no such object.
        return PlayerLoop.Objects.FirstOrDefault(o => o.name == name);
    }

    /// <summary>
    /// A button or an animation event: the public method on the live component of that type,
    /// then one frame.
    /// </summary>
    bool Click(string target)
    {
        // The last dot splits the type from the method, so "A.B.Method" looks up type A.B. A
        // target with no dot, or nothing before it, leaves type null and the command unknown.
        int dot = target.LastIndexOf('.');
        Type type = dot > 0 ? typeof(GameController).Assembly.GetType(target.Substring(0, dot)) : null;
        // Only a public instance method with no parameters qualifies.
        MethodInfo method = type?.GetMethod(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public, Type.EmptyTypes);
        // The call goes to the first object in PlayerLoop.Objects that carries that component.
        Component component = type == null ? null : PlayerLoop.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        if (method == null || component == null)
        {
            return false;
        }
        try
        {
            method.Invoke(component, null);
        }
        catch (TargetInvocationException e)
        {
            // An exception inside the called method is printed instead of ending the run, and the
            // frame below still runs.
            output.WriteLine("error: " + e.InnerException.Message);
        }
        Frames(1);
        return true;
    }

    bool MoveSlider(string name, string text)
    {
        Slider slider = Named(name)?.GetComponent<Slider>();
        float value;
        if (slider == null || !float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return false;
        }
        // No frame runs here; an effect that waits for a frame needs a following frame or wait.
        slider.value = value;
        return true;
    }

    /// <summary>
    /// touch makes a trigger contact, bump a collision contact; part ends either. Then one frame.
    /// </summary>
    bool Contact(string command, string first, string second)
    {
        Collider a = Named(first)?.GetComponent<Collider>();
        Collider b = Named(second)?.GetComponent<Collider>();
        // part is also reported unknown when PlayerLoop.Part returns false.
        if (a == null || b == null || (command == "part" && !PlayerLoop.Part(a, b)))
        {
            return false;
        }
        if (command != "part")
        {
            // The flag tells a trigger contact (touch) from a collision contact (bump).
            PlayerLoop.Touch(a, b, command == "touch");
        }
        Frames(1);
        return true;
    }

    /// <summary>
    /// The screen as text: scene, time scale, active panels and buttons, shown texts and bars, and
    /// what is playing.
    /// </summary>
    void Show()
    {
        output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex
            + ", time scale " + Format(Time.timeScale));
        // Only objects active in the hierarchy are listed.
        List<GameObject> shown = PlayerLoop.Objects.Where(o => o.activeInHierarchy).ToList();
        output.WriteLine("panels and buttons: " + string.Join(", ", shown
            .Where(o => o.name.EndsWith("Panel") || o.name.EndsWith("Button")).Select(o => o.name)));
        foreach (GameObject o in shown)
        {
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            Slider slider = o.GetComponent<Slider>();
            if (text != null)
            {
                output.WriteLine("text " + o.name + ": " + text.text);
            }
            if (image != null)
            {
                // Every Image is reported as a bar by its fillAmount.
                output.WriteLine("bar " + o.name + ": " + Format(image.fillAmount));
            }
            if (slider != null)
            {
                output.WriteLine("slider " + o.name + ": " + Format(slider.value));
            }
            foreach (AudioSource source in o.GetComponents<AudioSource>())
            {
                // isPlaying is true only after Play with a clip, and changing the clip stops it,
                // so clip is set whenever this line runs.
                if (source.isPlaying)
                {
                    output.WriteLine("playing " + o.name + ": " + source.clip.name);
                }
            }
        }
    }

    /// <summary>
    /// One object: whether it is active, where it is and faces, and every field of each component.
    /// </summary>
    bool Inspect(string name)
    {
        GameObject o = Named(name);
        if (o == null)
        {
            return false;
        }
        output.WriteLine(o.name + ": active " + o.activeInHierarchy + ", tag " + o.tag + ", position "
            + o.transform.position + ", facing " + o.transform.eulerAngles);
        // Transform is skipped; its position and angles are printed above.
        foreach (Component component in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            List<string> values = new List<string>();
            if (component is Behaviour behaviour)
            {
                // enabled is listed separately because the type walk below stops before Behaviour.
                values.Add("enabled " + behaviour.enabled);
            }
            // Walks from the component's own type up its base types and stops at MonoBehaviour,
            // Behaviour or Component, so members declared on those bases are not listed.
            for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // stub is true for types from the assembly that defines Component; those show only
                // public fields, while game types also show private ones such as [SerializeField]
                // fields.
                bool stub = t.Assembly == typeof(Component).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Backing fields of auto-properties have names starting with '<' and are
                    // skipped.
                    if (!field.Name.StartsWith("<") && (field.IsPublic || !stub))
                    {
                        values.Add(field.Name + " " + Format(field.GetValue(component)));
                    }
                }
                // Only public properties are read, and reading each one runs its getter.
                foreach (PropertyInfo property in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    values.Add(property.Name + " " + Format(property.GetValue(component)));
                }
            }
            output.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", values));
        }
        return true;
    }

    static string Format(object value)
    {
        // Case order matters: AudioMixer and Material precede the general UnityEngine.Object case,
        // and string and IDictionary precede IEnumerable, because each later type includes the
        // earlier one.
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Audio.AudioMixer mixer:
                return mixer.name + " " + Format(mixer.parameters);
            case Material material:
                return material.color.ToString();
            case UnityEngine.Object o:
                // A destroyed Unity object tests false here and prints null, even though the
                // reference is not null.
                return o ? o.name : "null";
            case float f:
                // At most two decimals: 0.5 prints 0.5, 1 prints 1 and 0.333 prints 0.33.
                return f.ToString("0.##", CultureInfo.InvariantCulture);
            case string s:
                return "\"" + s + "\"";
            case System.Collections.IDictionary d:
                // Keys use their own ToString, and values are formatted recursively.
                return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Format(d[k]))) + "}";
            case System.Collections.IEnumerable list:
                return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        // Everything else, such as bools, ints and vectors, uses its own ToString.
        return value.ToString();
    }
}
