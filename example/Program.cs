/*
 * Runs the plant scene from the console. LoadScene builds the objects, wires them into the aufbau,
 * StartAnimation and ButtonMitte components and runs a first frame. Main then reads one command
 * per line. A command either calls a component found in the scene, or sets the static Input fields
 * for a number of frames through Run, Key, Scroll, Pinch or Drag, which clear the key, wheel or
 * touches they set once done. After each recognised command, Print reads the lists back from the
 * components and writes the visible state. The tests reuse LoadScene, Run, Key, Scroll, Pinch,
 * Drag, AngleZ and Shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the host's part for the plant scene: builds it as loading the scene would, runs the frames
/// and passes typed commands on as button presses and input.
/// </summary>
public static class Program {
    /// <summary>
    /// Seconds per frame, so 50 frames per second. Run turns seconds into a rounded frame count: a
    /// one-second wait runs 50 frames, and a wait under half a frame runs none.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// Print and the tests look these up with GameObject.Find, which only finds active objects, so
    /// the coils must stay active.
    /// </summary>
    static readonly string[] Coils = { "Rohrschlange", "Rohrschlange001", "Rohrschlange002" };

    public static void Main() {
        bool quit = false;
        // Exit ends up raising Application.quitting. The flag stops the loop before the next line
        // is read, and the loop also ends when input runs out.
        Application.quitting += () => quit = true;
        LoadScene();
        Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try {
                // A blank line gives no words and falls to the default case as an unknown command.
                switch (words.Length == 0 ? "" : words[0]) {
                    case "aufbau": GameObject.FindObjectOfType<aufbau>().Click(); break;
                    case "start": GameObject.FindObjectOfType<StartAnimation>().Click(); break;
                    case "mitte": GameObject.FindObjectOfType<ButtonMitte>().Click(); break;
                    case "stop": GameObject.FindObjectOfType<Tasks>().StopAll(); break;
                    case "reset": GameObject.FindObjectOfType<ResetCamera>().Reset(); break;
                    case "exit": GameObject.FindObjectOfType<Exit>().Click(); break;
                    case "wait": Run(Number(words[1])); break;
                    case "key":
                        KeyCode key;
                        // Directions are written without the suffix, e.g. "key Left 0.5" parses
                        // "LeftArrow" and holds it for 25 frames. Enum.TryParse is case-sensitive
                        // here.
                        if (!Enum.TryParse(words[1] + "Arrow", out key)) {
                            throw new FormatException();
                        }
                        Key(key, Number(words[2]));
                        break;
                    case "scroll": Scroll(Number(words[1]), Number(words[2])); break;
                    case "pinch": Pinch(Number(words[1]), Number(words[2])); break;
                    case "drag": Drag(Number(words[1]), Number(words[2]), Number(words[3])); break;
                    default:
                        Console.WriteLine("unknown command: " + line);
                        // continue skips the Print at the end of the loop, so a rejected line
                        // writes only the message.
                        continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine("cannot read: " + line);
                continue;
            }
            Print();
        }
        if (quit) {
            Console.WriteLine("quit");
        }
    }

    /// <summary>
    /// Builds the plant scene and runs its first frame, as pressing Play does.
    /// </summary>
    public static void LoadScene() {
        // The scene is static, so it is emptied first. Repeated loads, one per test, start from
        // nothing instead of adding a second plant.
        SceneManager.Clear();
        Material red = new Material("Red");
        Material blue = new Material("Blue");
        Material grey = new Material("Grey");
        foreach (string name in Coils) {
            Renderer(new GameObject(name), grey);
        }
        GameObject rohr = new GameObject("Rohr");
        GameObject zulauferhitzer = new GameObject("Zulauferhitzer");
        // Taps and base units start visible. Steps and flows start hidden.
        List<GameObject> taps = Objects(true, "Wasserhahn 1", "Wasserhahn 2", "Wasserhahn 3");
        List<GameObject> bases = Objects(true, "Bodeneinheit 1", "Bodeneinheit 2");
        List<GameObject> steps = Objects(false, "Kolonne", "Verdampfer", "Kondensator");
        List<GameObject> flows = Objects(false, "Feed_Zulauferhitzer", "Fluid_Verdampfer", "Dampf_Kolonne", "Fluid_Kondensator", "Produkt 1");
        // Indices 0, 1 and 3 are Feed_Zulauferhitzer, Fluid_Verdampfer and Fluid_Kondensator. Only
        // these get a renderer, each with its own material whose top and bottom colours start at
        // alpha 0. Dampf_Kolonne and Produkt 1 have no renderer, so Print lists three alphas.
        foreach (int i in new[] { 0, 1, 3 }) {
            Material material = new Material(flows[i].name);
            material.SetColor("_TopColor", new Color(1, 1, 1, 0));
            material.SetColor("_BottomColor", new Color(1, 1, 1, 0));
            Renderer(flows[i], material);
        }

        GameObject kugeln = new GameObject("Kugeln");
        // The spheres are children of this inactive parent, so a sphere counts as shown only when
        // both it and Kugeln are active.
        kugeln.SetActive(false);
        List<GameObject> spheres = Objects(false, "Kugel 1", "Kugel 2", "Kugel 3", "Kugel 4");
        foreach (GameObject sphere in spheres) {
            sphere.transform.parent = kugeln.transform;
        }
        KugelAnimation animation = kugeln.AddComponent<KugelAnimation>();
        // running holds the 5 flows plus Kugeln. unstarted adds the 3 steps, making 9.
        // shownRunning is the 2 base units plus running, making 8.
        List<GameObject> running = new List<GameObject>(flows) { kugeln };
        List<GameObject> unstarted = new List<GameObject>(running);
        unstarted.AddRange(steps);
        List<GameObject> shownRunning = new List<GameObject>(bases);
        shownRunning.AddRange(running);

        // AddComponent on an active object sends OnEnable at once, before the fields below are
        // set. Start only runs in the frame at the end of LoadScene, after every component is
        // wired.
        aufbau assembly = new GameObject("Aufbau").AddComponent<aufbau>();
        assembly.Bodeneinheiten = bases;
        assembly.toEnable = steps;
        assembly.toDisable = unstarted;
        assembly.Grey = grey;
        assembly.Rohr = rohr;
        assembly.Zulauferhitzer = zulauferhitzer;

        StartAnimation start = new GameObject("Start").AddComponent<StartAnimation>();
        start.toEnable = flows;
        start.toDisable = unstarted;
        start.watertaps = taps;
        start.spheres = spheres;
        start.kugeln = animation;
        start.Red = red;
        start.Blue = blue;
        start.Grey = grey;
        start.Rohr = rohr;
        start.Zulauferhitzer = zulauferhitzer;

        ButtonMitte mitte = new GameObject("Mitte").AddComponent<ButtonMitte>();
        mitte.toEnable = shownRunning;
        mitte.toDisable = steps;
        // ConvertAll keeps the renderers, not the objects, so mitte.textures is a list of
        // MeshRenderers whose material starts as grey.
        mitte.textures = Objects(true, "Schild Kolonne", "Schild Verdampfer").ConvertAll(obj => Renderer(obj, grey));
        mitte.materials = new List<Material> { new Material("Kolonne"), new Material("Verdampfer") };
        mitte.TextureBorder = new Material("TextureBorder");
        mitte.Red = red;
        mitte.Blue = blue;
        mitte.Rohr = rohr;
        mitte.Zulauferhitzer = zulauferhitzer;
        mitte.RohrPos = 1.5f;
        mitte.ZulauferhitzerPos = -0.5f;

        new GameObject("Tasks").AddComponent<Tasks>();
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MoveCamera>().useTouch = true;
        // Camera start position, where the camera tests take their first reading.
        camera.transform.position = new Vector3(0, 5, -20);
        new GameObject("Reset").AddComponent<ResetCamera>();
        new GameObject("Exit").AddComponent<Exit>();
        // This frame sends Start, then Update, to every behaviour on an active object.
        SceneManager.RunFrame(FrameTime);
    }

    /// <summary>
    /// Creates the objects in the order given, then sets their active state.
    /// </summary>
    static List<GameObject> Objects(bool active, params string[] names) {
        List<GameObject> objects = new List<GameObject>();
        foreach (string name in names) {
            GameObject obj = new GameObject(name);
            obj.SetActive(active);
            objects.Add(obj);
        }
        return objects;
    }

    /// <summary>
    /// Assigns through the material setter, so the renderer shares the given material until its
    /// material getter is read.
    /// </summary>
    static MeshRenderer Renderer(GameObject obj, Material material) {
        MeshRenderer renderer = obj.AddComponent<MeshRenderer>();
        renderer.material = material;
        return renderer;
    }

    public static void Run(float seconds, float frameTime = FrameTime) {
        // Frames are counted once up front. Each frame passes frameTime as Time.deltaTime, so
        // tests can pass larger frames, such as a quarter second, to land exactly on a wait.
        for (int frames = (int)Math.Round(seconds / frameTime); frames > 0; frames--) {
            SceneManager.RunFrame(frameTime);
        }
    }

    /// <summary>
    /// The key stays in Input.keys through every frame of the wait, then is released.
    /// </summary>
    public static void Key(KeyCode key, float seconds) {
        Input.keys.Add(key);
        Run(seconds);
        Input.keys.Remove(key);
    }

    /// <summary>
    /// One frame with the mouse wheel turned by amount, the cursor at pixel height y.
    /// </summary>
    public static void Scroll(float amount, float y) {
        Input.scrollWheel = amount;
        Input.mousePosition = new Vector3(0, y, 0);
        SceneManager.RunFrame(FrameTime);
        // The wheel is reset, so only one frame sees the scroll.
        Input.scrollWheel = 0;
    }

    /// <summary>
    /// One frame of two touches whose distance goes from one to the other.
    /// </summary>
    public static void Pinch(float from, float to) {
        // The still touch stays at the origin and the moving one ends at x = to, having moved by
        // to - from. Pinch(100, 110) puts the moving touch at 110, moved by 10, so the gap grows
        // from 100 to 110 in one frame.
        Touch still = new Touch();
        Touch moving = new Touch();
        moving.position = new Vector2(to, 0);
        moving.deltaPosition = new Vector2(to - from, 0);
        still.phase = moving.phase = TouchPhase.Moved;
        Touching(still, moving);
    }

    /// <summary>
    /// One finger touches, moves evenly by dx, dy pixels over that many seconds, then lifts.
    /// </summary>
    public static void Drag(float dx, float dy, float seconds) {
        // Drag(100, 50, 1) runs 50 move frames, each moving by (2, 1), from (400, 300) to (500,
        // 350). A Began frame comes before them and an Ended frame after, 52 frames in all.
        int frames = (int)Math.Round(seconds / FrameTime);
        Touch touch = new Touch();
        touch.position = new Vector2(400, 300);
        touch.phase = TouchPhase.Began;
        // The Began frame carries no movement: deltaPosition is still zero.
        Touching(touch);
        touch.phase = TouchPhase.Moved;
        touch.deltaPosition = new Vector2(dx / frames, dy / frames);
        for (int frame = 0; frame < frames; frame++) {
            touch.position = new Vector2(touch.position.x + touch.deltaPosition.x, touch.position.y + touch.deltaPosition.y);
            Touching(touch);
        }
        touch.phase = TouchPhase.Ended;
        Touching(touch);
    }

    // One frame with these touches; the screen is left untouched after it.
    static void Touching(params Touch[] touches) {
        // Each call is one frame, so a drag's touch phases arrive one per frame.
        Input.touches = touches;
        SceneManager.RunFrame(FrameTime);
        Input.touches = new Touch[0];
    }

    static float Number(string text) {
        // Invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static float AngleZ(GameObject obj) {
        Quaternion q = obj.transform.localRotation;
        // For a turn about z alone, q = (0, 0, sin(a/2), cos(a/2)), and Atan2 returns a/2. A tap
        // turned 90 degrees has q.z = q.w = 0.7071, giving 45 degrees, doubled to 90. Results lie
        // in (-360, 360].
        return 2 * MathF.Atan2(q.z, q.w) * 180 / MathF.PI;
    }

    public static string Shown(List<GameObject> objects) {
        // Lists, in list order, the names of objects active in the hierarchy. An empty result is
        // "".
        return string.Join(", ", objects.FindAll(obj => obj.activeInHierarchy).ConvertAll(obj => obj.name));
    }

    // The scene as the renderer would show it.
    static void Print() {
        // Reads the lists from the components, not from LoadScene's locals, so it reflects
        // whatever the last command changed.
        aufbau assembly = GameObject.FindObjectOfType<aufbau>();
        StartAnimation start = GameObject.FindObjectOfType<StartAnimation>();
        List<GameObject> parts = new List<GameObject>(assembly.Bodeneinheiten);
        parts.AddRange(assembly.toEnable);
        parts.AddRange(start.toEnable);
        parts.Add(start.kugeln.gameObject);
        Console.WriteLine("shown: " + Shown(parts));
        // materials[0] is read rather than material, so printing never gives a renderer its own
        // copy.
        Console.WriteLine("coils: " + string.Join(", ", Array.ConvertAll(Coils, name => name + " " + GameObject.Find(name).GetComponent<MeshRenderer>().materials[0].name)));
        // Only the three flows given a renderer at load have an alpha to print.
        List<GameObject> flows = start.toEnable.FindAll(flow => flow.GetComponent<MeshRenderer>() != null);
        Console.WriteLine("flow alpha: " + string.Join(", ", flows.ConvertAll(flow => flow.name + " " + flow.GetComponent<MeshRenderer>().materials[0].GetColor("_TopColor").a.ToString("F2", CultureInfo.InvariantCulture))));
        // Tap angles are printed as whole degrees, e.g. 90, 45, 45 once the plant is running.
        Console.WriteLine("taps: " + string.Join(", ", start.watertaps.ConvertAll(tap => AngleZ(tap).ToString("F0", CultureInfo.InvariantCulture))));
        Console.WriteLine("Rohr " + start.Rohr.transform.localPosition + ", Zulauferhitzer " + start.Zulauferhitzer.transform.localPosition);
        Console.WriteLine("camera " + Camera.main.transform.position);
        Console.WriteLine("spheres: " + Shown(start.spheres));
    }
}
