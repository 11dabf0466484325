// The start: does Unity's part. Loads the first scene, then runs typed commands, one a line, printing what the game does.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Parsing and printing use the invariant culture. So "press Joystick 1.5 2" reads 1.5, and the F2
// formats in show print a dot whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// The builder must be registered before the first load. Outside a frame the engine loads at once,
// so Game_1 is built before the first command is read.
SceneManager.Builder = Scenes.Build;
SceneManager.LoadScene("Game_1");
for (string line; (line = Console.ReadLine()) != null;)
{
    // Empty entries are dropped, so "frames   3" gives ["frames", "3"] and a blank line is
    // skipped.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // A failing command prints its error and the loop goes on with the next line. Failures include
    // an unknown name, a bad number or a missing object.
    try { Commands.Run(words[0], words[1..]); }
    catch (Exception e) { Console.WriteLine("Can't run \"" + line + "\": " + e.Message); }
}

static class Commands
{
    public static void Run(string command, string[] args)
    {
        string target = string.Join(' ', args);
        switch (command)
        {
            // Without a count one frame runs; "frames 60" advances one second at timeScale 1.
            case "frames": Frames(args.Length > 0 ? int.Parse(args[0]) : 1); break;
            // The key counts as held from the next frame on and is freed after the frames run. So
            // "key Space 3" gives GetKeyDown in the first of the three frames only, and GetKey in
            // all three.
            case "key":
                var key = Enum.Parse<KeyCode>(args[0]);
                Input.SetKey(key, true);
                Frames(args.Length > 1 ? int.Parse(args[1]) : 1);
                Input.SetKey(key, false);
                break;
            case "click": Click(target); break;
            // The mouse button goes down before the messages are sent, so a handler reading
            // Input.GetMouseButton(0) already sees it held.
            case "press": Input.SetMouseButton(true); Pointer(args, "OnPointerEnter", "PointerDown"); break;
            case "drag": Pointer(args, null, "Drag"); break;
            // Release frees the button first, then sends exit to the object and PointerUp to a
            // joystick.
            case "release": Input.SetMouseButton(false); Pointer(args, "OnPointerExit", "PointerUp"); break;
            case "hit": Hit(Find(target)); break;
            case "show":
                Console.WriteLine($"State {GameStateManager.CurrentState}, timeScale {Time.timeScale:F2}");
                // With a name, only that object and its subtree are shown; otherwise every active
                // root, in creation order.
                foreach (var go in args.Length > 0 ? new[] { Find(target) } : Engine.Objects.Where(g => g.transform.parent == null && g.activeInHierarchy))
                    Show(go, 0);
                break;
            default: throw new FormatException("no such command");
        }
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>
    /// Gives the first active object with exactly that name, in creation order; inactive objects
    /// are never found.
    /// </summary>
    static GameObject Find(string name) =>
        Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name) ?? throw new ArgumentException("no active object " + name);

    /// <summary>The active button named so, or whose label shows the text.</summary>
    static void Click(string target)
    {
        // Active objects are checked in creation order. A name match gives the object's own
        // Button, which is null when it has none. A Text showing the target gives its parent's
        // Button. The first non-null wins.
        var button = Engine.Objects.Where(g => g.activeInHierarchy).Select(g =>
            g.name == target ? g.GetComponent<Button>() : g.GetComponent<Text>()?.text == target ? g.transform.parent?.gameObject.GetComponent<Button>() : null)
            .FirstOrDefault(b => b != null) ?? throw new ArgumentException("no active button " + target);
        // A button that is not interactable is reported instead of clicked.
        if (button.interactable) button.onClick.Invoke();
        else Console.WriteLine(target + " is not interactable");
    }

    /// <summary>The pointer on an object: a SmartButton hears enter and exit, the joystick its pointer calls at X Y.</summary>
    static void Pointer(string[] args, string handler, string joystickCall)
    {
        // Three or more words mean the last two are X and Y and the rest is the name. So "press
        // Joystick 320 300" targets Joystick at (320, 300).
        bool at = args.Length >= 3;
        var go = Find(string.Join(' ', at ? args[..^2] : args));
        // Without coordinates the position is (0, 0).
        var data = new PointerEventData { position = at ? new Vector2(float.Parse(args[^2]), float.Parse(args[^1])) : default };
        // drag passes no handler, so only a joystick hears it.
        if (handler != null) Engine.Send(go, handler, data);
        // The joystick method is found by name through Engine.Call, whatever its access.
        if (go.GetComponent<CanvasJoystick>() is CanvasJoystick joystick) Engine.Call(joystick, joystickCall, data);
    }

    /// <summary>The runner touches the object: a trigger, or a collision with its collider.</summary>
    static void Hit(GameObject go)
    {
        // The runner is the first active object that has a Player component.
        var runner = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Player>() != null) ?? throw new ArgumentException("no runner");
        var collider = go.GetComponent<Collider>() ?? throw new ArgumentException(go.name + " has no collider");
        // A trigger sends OnTriggerEnter with the collider itself. Any other collider sends
        // OnCollisionEnter with a Collision built around it. Both go only to the runner's enabled
        // behaviours.
        if (collider.isTrigger) Engine.Send(runner, "OnTriggerEnter", collider);
        else Engine.Send(runner, "OnCollisionEnter", new Collision(collider));
    }

    static void Show(GameObject go, int depth)
    {
        // Each depth indents two spaces. Objects without a RectTransform show their forward
        // direction; UI objects show their size only when it is not zero.
        var line = new string(' ', depth * 2) + go.name + " " + go.transform.position + (go.transform is not RectTransform rect ? " facing " + go.transform.forward
            : rect.sizeDelta.sqrMagnitude > 0 ? " size " + rect.sizeDelta : "");
        // Every component but the Transform is listed as TypeName{members}.
        foreach (var c in go.GetComponents<Component>())
            if (c is not Transform) line += " " + c.GetType().Name + "{" + string.Join(" ", Members(c)) + "}";
        Console.WriteLine(line);
        // Inactive children and their subtrees are left out.
        for (int i = 0; i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.activeInHierarchy) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }

    /// <summary>What a component shows: its public fields and properties, from its own type down to the engine's base classes.</summary>
    static IEnumerable<string> Members(Component c)
    {
        // A disabled behaviour is marked before its members.
        if (c is Behaviour { enabled: false }) yield return "disabled";
        // Walks up from the component's own type and stops at the first of MonoBehaviour,
        // Behaviour or Component. Members declared on those or higher are not listed.
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            foreach (var m in t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // Indexed properties, and members that are neither field nor property, give null
                // and are skipped.
                object value = m is FieldInfo f ? f.GetValue(c) : m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.GetValue(c) : null;
                if (value != null && value is not UnityEngine.Events.UnityEvent) yield return m.Name + "=" + Format(value);
            }
    }

    /// <summary>
    /// Unity objects print by name, or "null" when the object tests false. Floats print with two
    /// decimals, and arrays are formatted item by item.
    /// </summary>
    static string Format(object value) => value switch
    {
        UnityEngine.Object o => o ? o.name : "null",
        float f => f.ToString("F2"),
        Array a => "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]",
        _ => value.ToString(),
    };
}
