// The host example: does Unity's part for the scripts in src/. It loads the scene (as the Unity
// scene and prefabs hold it), runs the player loop, turns each typed line into one frame's input
// and prints what the screen shows that changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Set as the user manual's text in Load; Changes prints it, with each line after the first
    /// indented by two spaces, whenever the manual turns shown.
    /// </summary>
    private const string UserManual =
        "[P] menu or history   [U] this manual   [R] history\n" +
        "[N] next block   [M] next manager   [L] next link   [Esc] or right click: cancel\n" +
        "[A] axis   [Keypad +/-] turn 45°, or with no axis grow or shrink the block\n" +
        "[Enter] reaction   [D] lock   [Space] pause   [I] mirror   [T] turn about the middle-clicked block\n" +
        "[W] record the block   [F] record every manager   [B] undo\n" +
        "drag: move   wheel: raise, or zoom   arrows: turn the view";

    /// <summary>
    /// Method lookups keyed by script type and method name. A missing method is cached as null, so
    /// a type without it is searched once and then skipped.
    /// </summary>
    private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    /// <summary>
    /// The last state per element name in Changes: whether it was shown, and the text it had when
    /// last shown. Load empties it, so the first Changes reports every shown element.
    /// </summary>
    private static readonly Dictionary<string, (bool shown, string text)> screen = new Dictionary<string, (bool, string)>();
    /// <summary>
    /// Set by Load. Every command but show reads its UI fields, so Load must run before Run.
    /// </summary>
    private static CubeSpawner spawner;

    public static void Main()
    {
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    // Loads a fresh scene and runs Awake, then Start, on every active script.
    public static CubeSpawner Load()
    {
        // Inactive prefabs are included, so a second Load starts from an empty scene instead of
        // adding to the last one.
        foreach (GameObject old in UnityEngine.Object.FindObjectsByType<GameObject>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            UnityEngine.Object.Destroy(old);
        }
        // Clears any keys and buttons left from the last frame and puts the pointer at the origin
        // before any script starts.
        Input.SetFrame(new KeyCode[0], pointer: Vector3.zero);
        screen.Clear();

        new GameObject("Main Camera").AddComponent<Camera>();
        // The 10-by-10 plane scaled by 20 gives a 200-by-200 ground, with a mesh collider that
        // Physics.Raycast can hit.
        GameObject.CreatePrimitive(PrimitiveType.Plane).transform.localScale = new Vector3(20, 1, 20);

        // Prefabs are inactive, so Call skips them and only their clones take part. Each prefab is
        // linked to the next: cube into pool, pool into manager, manager into link.
        GameObject cube = Prefab<CustomCube>("cube").gameObject;
        CubePool pool = Prefab<CubePool>("pool");
        pool.objectPrefab = cube;
        PoolManager manager = Prefab<PoolManager>("manager");
        manager.objectPoolPrefab = pool.gameObject;
        ManagerLink link = Prefab<ManagerLink>("link");
        link.objectManagerPrefab = manager.gameObject;

        // Active scene objects that point at the same prefabs.
        Add<PoolManager>("PoolManager").objectPoolPrefab = pool.gameObject;
        Add<ManagerLink>("ManagerLink").objectManagerPrefab = manager.gameObject;
        Add<LinkSpawner>("LinkSpawner").objectLinkPrefab = link.gameObject;

        // The spawner holds the UI that Changes watches. The menu and confirm button start active,
        // and the other elements start hidden.
        spawner = Add<CubeSpawner>("CubeSpawner");
        spawner.materials = new[] { new Material { name = "X" }, new Material { name = "Y" }, new Material { name = "Z" } };
        spawner.numberDropdown = Add<TMP_Dropdown>("numberDropdown");
        spawner.confirmButton = Add<Button>("confirmButton");
        spawner.floorSlider = Add<TMP_Dropdown>("floorSlider", false);
        spawner.userText = Add<TextMeshProUGUI>("userText", false);
        spawner.userText.text = UserManual;
        spawner.topText = Add<TextMeshProUGUI>("topText", false);
        spawner.mouseText = Add<TextMeshProUGUI>("mouseText", false);
        spawner.lockSignal = Add<Image>("lockSignal", false);

        // Every Awake finishes before any Start, so Start can rely on state that every Awake has
        // set.
        Call("Awake");
        Call("Start");
        // Records the starting screen and drops its output, so the first command reports only what
        // its own frame changed.
        Changes();
        return spawner;
    }

    private static T Prefab<T>(string name) where T : Component => Add<T>(name, false);

    /// <summary>
    /// Components are added while the object is still active; the active flag is set only
    /// afterwards.
    /// </summary>
    private static T Add<T>(string name, bool active = true) where T : Component
    {
        GameObject go = new GameObject(name);
        T component = go.AddComponent<T>();
        go.SetActive(active);
        return component;
    }

    // Calls the method by name on every active script, as the player loop does; an exception is
    // logged and the loop goes on.
    private static void Call(string method)
    {
        // A snapshot of the active scripts, in creation order. Objects made during this pass get
        // no call until the next pass, and prefabs never get one.
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsByType<MonoBehaviour>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            var key = (script.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                // Public and non-public instance methods are looked up; the result is cached, null
                // included.
                m = methods[key] = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                m?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                // The script's own exception, taken out of the reflection wrapper; the remaining
                // scripts still run.
                Debug.LogError(e.InnerException);
            }
        }
    }

    // Runs one line: one frame with that line's input, or, for show, a listing. Returns what to
    // print.
    public static string Run(string line)
    {
        // Words are split on spaces, and an empty line becomes wait: one frame with no input.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = w.Length > 0 ? w[0] : "wait";
        // Reads word i as a number with a dot decimal point whatever the machine's culture. For
        // example, "click 0 12.5 40" gives a pointer at (12.5, 40).
        float At(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (command)
        {
            case "show":
                return Show(w.Length > 1 ? w[1] : "");
            case "wait":
                var output = new StringBuilder();
                // "wait N" runs N frames with no input and returns all their changes together; a
                // count of 0 or less runs none.
                for (int i = w.Length > 1 ? int.Parse(w[1]) : 1; i > 0; i--)
                {
                    output.Append(Frame(new KeyCode[0]));
                }
                return output.ToString();
            case "select":
                // The stub dropdown fires its listeners only when the value differs. The frame
                // after the switch then returns what changed.
                spawner.numberDropdown.value = int.Parse(w[1]);
                break;
            case "floor":
                spawner.floorSlider.value = int.Parse(w[1]);
                break;
            case "confirm":
                spawner.confirmButton.onClick.Invoke();
                break;
            case "key":
                // Keys are given by KeyCode name and all are pressed in the same frame, as in "key
                // LeftShift N"; an unknown name throws.
                return Frame(w.Skip(1).Select(k => Enum.Parse<KeyCode>(k)));
            case "click":
                // "click B X Y" passes B as this frame's pressed button and (X, Y) as the pointer;
                // drag and release always use button 0.
                return Frame(new KeyCode[0], down: int.Parse(w[1]), pointer: new Vector3(At(2), At(3), 0));
            case "drag":
                return Frame(new KeyCode[0], held: 0, pointer: new Vector3(At(1), At(2), 0));
            case "release":
                return Frame(new KeyCode[0], up: 0, pointer: new Vector3(At(1), At(2), 0));
            case "scroll":
                return Frame(new KeyCode[0], scroll: At(1));
            default:
                return $"unknown command: {line}\n";
        }
        // select, floor and confirm act before this frame, so the scripts' Update sees their
        // result and its changes are printed.
        return Frame(new KeyCode[0]);
    }

    private static string Frame(IEnumerable<KeyCode> keys, int down = -1, int held = -1, int up = -1, Vector3? pointer = null, float scroll = 0)
    {
        Input.SetFrame(keys, down, held, up, pointer, scroll);
        // Only Update is called each frame.
        Call("Update");
        return Changes();
    }

    // Each UI element shown or hidden since the last call, and each shown text that changed.
    private static string Changes()
    {
        var output = new StringBuilder();
        // Elements with null text are reported only when they are shown or hidden.
        var elements = new (string name, Component ui, string text)[]
        {
            ("menu", spawner.numberDropdown, null),
            ("confirm button", spawner.confirmButton, null),
            ("floor selector", spawner.floorSlider, null),
            ("user manual", spawner.userText, spawner.userText.text),
            ("top text", spawner.topText, spawner.topText.text),
            ("mouse", spawner.mouseText, spawner.mouseText.text),
            ("LOCK", spawner.lockSignal, null),
        };
        foreach (var (name, ui, text) in elements)
        {
            bool shown = ui.gameObject.activeSelf;
            // A name not seen before gives (false, null). An element first seen hidden prints
            // nothing, and one first seen shown prints "shown".
            screen.TryGetValue(name, out var before);
            if (shown != before.shown)
            {
                output.AppendLine($"{name}: {(shown ? "shown" : "hidden")}");
            }
            // Text prints when it changed, or when the element has just turned shown. A reopened
            // manual therefore prints again, though its text is the same.
            if (shown && text != null && (text != before.text || !before.shown))
            {
                output.AppendLine($"{name}: {text.Replace("\n", "\n  ")}");
            }
            screen[name] = (shown, shown ? text : before.text);
        }
        return output.ToString();
    }

    // Each active object whose name starts with the prefix: where it is, where it shows on the
    // screen, and the colour of each face where its mesh has colours.
    private static string Show(string prefix)
    {
        var output = new StringBuilder();
        Camera camera = Camera.main;
        foreach (Transform t in UnityEngine.Object.FindObjectsByType<Transform>(FindObjectsInactive.Exclude, FindObjectsSortMode.None))
        {
            // An empty prefix, as from a bare "show", lists every active object.
            if (!t.name.StartsWith(prefix))
            {
                continue;
            }
            // The screen point is printed rounded to whole pixels, without its depth.
            Vector3 s = camera.WorldToScreenPoint(t.position);
            output.Append($"{t.name} position {t.position} rotation {t.rotation.eulerAngles} scale {t.localScale}");
            output.Append(string.Format(CultureInfo.InvariantCulture, " screen ({0:0}, {1:0})", s.x, s.y));
            // Objects without a mesh give no faces. The first colour of each group of four is
            // read, so 24 colours give six faces.
            Color[] colors = t.GetComponent<MeshFilter>()?.mesh?.colors ?? new Color[0];
            for (int i = 0; i < colors.Length; i += 4)
            {
                // Red, green and blue are printed to three decimals; alpha is left out.
                output.Append(string.Format(CultureInfo.InvariantCulture, " face ({0:0.###}, {1:0.###}, {2:0.###})", colors[i].r, colors[i].g, colors[i].b));
            }
            output.AppendLine();
        }
        return output.ToString();
    }
}
