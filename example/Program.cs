// The host: plays the engine's part. It builds the scenes (Scenes.cs), runs the frames and hands the
// user's commands in, one a line from standard input (see README.md).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Reads one command per line until the engine quits or input ends. Run dispatches each command by
/// its first word.
/// </summary>
public static class Program
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public static void Main(string[] args)
    {
        // All parsing and printing below uses the invariant culture, so "0.5" means one half
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = inv;
        // "--editor" sets isEditor. The first argument not starting with "--" names the start
        // scene; with none, the start scene is gameload.
        Application.isEditor = args.Contains("--editor");
        string start = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "gameload";
        Scenes.Register();
        // An unknown start scene makes LoadScene throw. The message is printed and the program
        // ends before reading any input.
        try { Engine.LoadScene(start); }
        catch (ArgumentException e) { Console.WriteLine(e.Message); return; }
        string line;
        // Engine.quit is checked before each read, so a quit from a script or from the quit
        // command ends the loop even with input left.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // A failing command (a bad number, a missing argument, an unknown object) prints
            // "error:" with the message, and the loop goes on.
            try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        // When input runs out without a quit, Quit still runs, so active scripts get
        // OnApplicationQuit once.
        if (!Engine.quit) Application.Quit();
    }

    static void Run(string[] a)
    {
        if (a.Length == 0) return;
        string arg = a.Length > 1 ? a[1] : null;
        switch (a[0])
        {
            case "frames":
                // "frames" alone runs one frame, and "frames 3" runs three. The loop stops early
                // once a frame sets Engine.quit, for example through a script calling Quit.
                for (int i = arg == null ? 1 : int.Parse(arg); i > 0 && !Engine.quit; i--) Engine.Frame();
                break;
            case "click":
                var btn = GameObject.Find(arg)?.GetComponent<Button>();
                // With no active Button of that name, the name goes to GUI.click instead. It holds
                // only until the next frame's OnGUI pass ends, where Frame clears it. A button
                // that is not interactable swallows the click.
                if (btn == null) GUI.click = arg;
                else if (btn.interactable) Guard(btn.onClick.Invoke);
                break;
            case "press":
                // Calls every pointer-down handler on the active object with an empty event. A
                // handler's exception is reported through Engine.Report, as a script error would
                // be.
                foreach (var h in Active(arg).GetComponents<IPointerDownHandler>()) Guard(() => h.OnPointerDown(new PointerEventData()));
                break;
            case "release":
                foreach (var h in Active(arg).GetComponents<IPointerUpHandler>()) Guard(() => h.OnPointerUp(new PointerEventData()));
                break;
            // Errors here, including a missing object or slider, surface inside Guard as a report,
            // not as an "error:" line.
            case "slide": Guard(() => Active(arg).GetComponent<Slider>().value = F(a[2])); break;
            // The key is only queued. Input.BeginFrame at the start of the next frame moves it
            // into the keys that are down, so GetKeyDown sees it for exactly that one frame.
            case "key": Input.keysNext.Add(arg.ToLowerInvariant()); break;
            case "axis": Input.axes[arg] = F(a[2]); break;
            case "button":
                if (a[2] == "on") Input.buttons.Add(arg); else Input.buttons.Remove(arg);
                break;
            case "tilt": Input.acceleration = new Vector3(F(arg), 0, 0); break;
            case "touch": // touch X Y [X Y ...]: one finger a pair
                // Numbers after the command go in pairs, one pair per finger. For "touch 10 20 30
                // 40", a has 5 parts and 5 / 2 = 2, giving fingers 0 and 1 at (10,20) and (30,40).
                // All touches stay Stationary until replaced.
                Input.touches = Enumerable.Range(0, a.Length / 2).Select(i => new Touch { position = new Vector2(F(a[2 * i + 1]), F(a[2 * i + 2])), phase = TouchPhase.Stationary, fingerId = i }).ToArray();
                break;
            case "untouch": Input.touches = new Touch[0]; break;
            case "trigger":
                // The second word is capitalized into the message name, so "trigger exit A B"
                // sends OnTriggerExit. Each object gets the other's Collider.
                string message = "OnTrigger" + char.ToUpper(arg[0]) + arg.Substring(1);
                Touching(Find(a[2]), Find(a[3]), message, c => c);
                break;
            case "collide": Touching(Find(arg), Find(a[2]), "OnCollisionEnter", c => new Collision { collider = c }); break;
            case "show":
                if (arg == null)
                {
                    Console.WriteLine("scene " + Engine.sceneName);
                    Console.WriteLine("objects: " + string.Join(", ", Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.name)));
                }
                else Show(Find(string.Join(" ", a.Skip(1))));
                break;
            // The value is rejoined too, so a vector typed as "(1, 2, 3)" arrives whole.
            case "set": Set(arg, string.Join(" ", a.Skip(2))); break;
            case "gui": foreach (var d in GUI.drawn) Console.WriteLine(d); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    static float F(string s) => float.Parse(s, inv);
    /// <summary>
    /// Runs a call that stands for engine-driven script code. Its exception goes to Engine.Report
    /// with a stack trace instead of stopping the command.
    /// </summary>
    static void Guard(Action act) { try { act(); } catch (Exception e) { Engine.Report(e); } }

    static GameObject Active(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    /// <summary>
    /// Tries GameObject.Find first, then falls back to the first live object of that name in
    /// creation order, inactive ones included.
    /// </summary>
    static GameObject Find(string name)
        => GameObject.Find(name) ?? Engine.Live().FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

    /// <summary>
    /// arg shapes what each side receives: the bare Collider for trigger messages, or a Collision
    /// wrapping it for OnCollisionEnter.
    /// </summary>
    static void Touching(GameObject a, GameObject b, string message, Func<Collider, object> arg)
    {
        Engine.Send(a, message, arg(b.GetComponent<Collider>()));
        Engine.Send(b, message, arg(a.GetComponent<Collider>()));
    }

    static void Show(GameObject g)
    {
        Console.WriteLine($"{g.name} active={g.activeInHierarchy} tag={g.tag} position={g.transform.position} rotation={g.transform.eulerAngles}");
        foreach (var c in g.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Lists public instance fields not declared on Object or Component. It then adds
            // public, non-indexed properties, but only those declared on the component's exact
            // type within the assembly that defines UnityEngine.Object.
            var members = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.DeclaringType != typeof(Object) && f.DeclaringType != typeof(Component))
                .Select(f => f.Name + "=" + Format(f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.DeclaringType == c.GetType() && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly == typeof(Object).Assembly)
                    .Select(p => p.Name + "=" + Format(p.GetValue(c))));
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(" ", members));
        }
    }

    /// <summary>
    /// Object references print as their object's name, and one that tests false prints null. Floats
    /// print to three decimals, so 0.33333 gives 0.333 and 2 gives 2. Strings are quoted; their
    /// case comes before IEnumerable so they are not printed character by character.
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        Component c => c ? c.gameObject.name : "null",
        Object o => o ? o.name : "null",
        string s => "\"" + s + "\"",
        float f => f.ToString("0.###", inv),
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => v.GetType().IsDefined(typeof(SerializableAttribute), false) && !v.GetType().IsValueType
            ? "{" + string.Join(" ", v.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(v)))) + "}"
            : Convert.ToString(v, inv),
    };

    // The inspector: NAME.Component.field VALUE.
    static void Set(string path, string value)
    {
        // Only the last two dot-separated parts are split off as component and member.
        // "GameControl.GameControl.level 3" sets field level on the GameControl component of the
        // object GameControl, and object names may themselves contain dots.
        var parts = path.Split('.');
        var g = Find(string.Join(".", parts.Take(parts.Length - 2)));
        // Takes the first component whose simple type name matches. With no match, First throws,
        // and the command reports an error.
        var c = g.GetComponents<Component>().First(x => x.GetType().Name == parts[^2]);
        // Fields may be private, but the property lookup finds public ones only.
        var f = c.GetType().GetField(parts[^1], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        var p = f == null ? c.GetType().GetProperty(parts[^1]) : null;
        Type type = f?.FieldType ?? p?.PropertyType ?? throw new ArgumentException("no field " + parts[^1]);
        // Vector3 values go through V and strings are taken as they are. Other types go through
        // Convert.ChangeType, so "3" fills an int and "True" a bool.
        object v = type == typeof(Vector3) ? V(value) : type == typeof(string) ? value : Convert.ChangeType(value, type, inv);
        if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
    }

    /// <summary>
    /// Accepts "(1,2,3)" or "1, 2.5, 0": parentheses are trimmed, then the text is split on commas.
    /// Fewer than three numbers makes the indexing throw.
    /// </summary>
    static Vector3 V(string s) { var n = s.Trim('(', ')').Split(',').Select(F).ToArray(); return new Vector3(n[0], n[1], n[2]); }
}
