// The start: does the engine's part on this machine. It builds the two scenes in code, runs
// frames, turns typed commands into clicks, keys, touches and the physics' trigger messages, sends
// the renderer's visibility messages, and prints the screen after each command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Prints the screen once after startup and again after every command, and stops reading input when
// input runs out or a command makes the app quit. host registers the two scene builders with
// Engine: menu builds scene "mm" and round builds scene "1". Every command ends by running frames,
// and render follows each frame so visibility messages reach the scripts in the same frame. The ui
// set is filled by make and decides which objects the screen lists by name. The visible map
// remembers what was last sent to each object, so render only sends a message on a change.
host.start();
host.screen();
for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
{
    host.run(line);
    // The screen is skipped after a quit, so the output ends with the quit line.
    if (!Application.hasQuit) host.screen();
}

public static class host
{
    /// <summary>
    /// 0.05 seconds a frame makes 20 frames a simulated second.
    /// </summary>
    const float step = 0.05f;                   // simulated seconds a frame
    /// <summary>
    /// This set is never emptied, but screen only walks Engine.all(), so objects of an unloaded
    /// scene drop out of the list.
    /// </summary>
    static HashSet<GameObject> ui = new HashSet<GameObject>();                  // panels, buttons, pages and boats the screen names
    /// <summary>
    /// A missing entry counts as false. An object first seen off screen gets no message, and one
    /// first seen on screen gets OnBecameVisible.
    /// </summary>
    static Dictionary<GameObject, bool> visible = new Dictionary<GameObject, bool>();

    public static void start()
    {
        // Both scenes are registered before Load, because Load looks the builder up by name.
        // frames(step) then runs the single frame in which the new scene's Awake, Start and Update
        // happen.
        Engine.Register("mm", menu);
        Engine.Register("1", round);
        Engine.Load("mm");
        frames(step);
    }

    public static void run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // The last word is read as an invariant-culture number, so "hold left 1.5" gives 1.5. A
        // word that does not parse gives 0, and "wait 0" runs no frame unless a scene was just
        // loaded.
        float seconds = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : 0;
        switch (words[0])
        {
            case "esc":
                // Escape is down for exactly one frame and released before the next command.
                Input.keys.Add(KeyCode.Escape);
                frames(step);
                Input.keys.Clear();
                break;
            case "tap":
                // Screen.width / 2 is 540. boatControl tests x < width / 2, so a tap counts as the
                // right half.
                touch(Screen.width / 2, step);
                break;
            // A "hold" without a side and a time fails this guard and falls to default, where it
            // is tried as a method name.
            case "hold" when words.Length == 3 && (words[1] == "left" || words[1] == "right"):
                // The touch lands at x 270 for left and 810 for right.
                touch(words[1] == "left" ? Screen.width / 4 : Screen.width * 3 / 4, seconds);
                break;
            case "wait" when words.Length == 2:
                frames(seconds);
                break;
            case "hit" when words.Length == 2:
                hit(words[1]);
                break;
            default:
                // Any other first word is taken as a button's method name, and the rest of the
                // line is ignored.
                click(words[0]);
                break;
        }
    }

    static void click(string method)            // a button calls a public method of a script in the open scene
    {
        // Inactive objects are included, so a button on a hidden panel still answers. Only the
        // first MonoBehaviour of each object is checked. DeclaredOnly skips inherited members such
        // as print, and the search needs a public method with no parameters. The first match in
        // tree order wins.
        foreach (var script in Engine.all().Select(g => g.GetComponent<MonoBehaviour>()).Where(s => s != null))
        {
            var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            if (m == null) continue;
            script.gameObject.SendMessage(method);      // the engine's call, which logs what the method throws
            frames(step);
            return;
        }
        Console.WriteLine("unknown command: " + method);
    }

    static void touch(float x, float seconds)
    {
        // The first frame has both down and held set, and the rest have only held. For "hold left
        // 1" that is 1 frame plus round(0.95 / 0.05) = 19 frames. For a tap, seconds - step is 0,
        // so no frame is added.
        Input.mousePosition = new Vector3(x, 0);
        Input.held = Input.down = true;
        frames(step);
        Input.down = false;
        frames(seconds - step);
        // The release itself gets no frame until the next command runs frames.
        Input.held = false;
    }

    static void hit(string kind)                // the physics: the boat touches one shown object of that kind
    {
        // Only an active boat is found. round makes all six boats inactive.
        var boat = GameObject.FindGameObjectWithTag("boat");
        // kind is compared with the tag, as in "hit rock". The first match in tree order is used,
        // and an object whose body is hidden does not count.
        var other = Engine.all().FirstOrDefault(g => g.tag == kind && shown(g));
        if (boat == null || other == null)
        {
            Console.WriteLine("no " + kind + " is shown");
            return;
        }
        // The boat's handler runs before the other object's handler, and both run before the
        // frame.
        boat.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
        other.SendMessage("OnTriggerEnter2D", boat.GetComponent<Collider2D>());
        frames(step);
    }

    static void frames(float seconds)           // and the first frame of a scene loaded on the last one
    {
        // round(seconds / step) frames run, for example 1.0 gives 20. While Engine.fresh is set,
        // the loop goes on. A frame that loads a scene therefore gets one more frame, so the new
        // scene has woken, started and updated before the screen prints.
        for (int i = 0; (i < (int)Math.Round(seconds / step) || Engine.fresh) && !Application.hasQuit; i++)
        {
            Engine.Frame(step);
            render();
        }
    }

    /// <summary>
    /// An object with children counts as shown only while its first child is active. That child is
    /// the body or hull made right after it below.
    /// </summary>
    static bool shown(GameObject g) => g.activeInHierarchy && (g.transform.childCount == 0 || g.transform.GetChild(0).gameObject.activeSelf);   // with its body, if it has one

    static void render()                        // the renderer: a shown object inside the screen is visible
    {
        // Clouds carry rocks, so they get visibility messages too.
        foreach (var g in Engine.all().Where(g => g.GetComponent<rocks>() != null || g.GetComponent<Missile>() != null))
        {
            var p = g.transform.position;
            // The screen is |x| <= 3 and |y| <= 5. A pooled object at y 20 is invisible, and a
            // spawn point at world y 3 is inside.
            bool now = shown(g) && Math.Abs(p.x) <= 3 && Math.Abs(p.y) <= 5;
            if (now != visible.GetValueOrDefault(g)) g.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible");
            visible[g] = now;
        }
    }

    public static void screen()
    {
        Console.WriteLine($"== scene {Engine.scene}, time scale {Time.timeScale}");
        var names = new List<string>();
        // Text, Image and AudioSource lines print for every active object, but only members of ui
        // join the "shown" list.
        foreach (var g in Engine.all().Where(g => g.activeInHierarchy))
        {
            if (g.GetComponent<Text>() != null) Console.WriteLine(g.name + ": " + g.GetComponent<Text>().text);
            if (g.GetComponent<Image>() != null) Console.WriteLine("sound icon: " + g.GetComponent<Image>().sprite?.name);
            if (g.GetComponent<AudioSource>() != null) Console.WriteLine("music: " + (g.GetComponent<AudioSource>().isPlaying ? "playing" : "off"));
            if (ui.Contains(g)) names.Add(g.tag == "boat" ? $"{g.name} at x {g.transform.position.x:0.00}" : g.name);
        }
        Console.WriteLine("shown: " + string.Join(", ", names));
        // Prefabs have left the roots, so these counts include only placed copies whose body is
        // shown.
        var pooled = new[] { "missile", "rock", "powerup" }.Select(k => $"{k}s {Engine.all().Count(g => g.tag == k && shown(g))}");
        if (Engine.scene == "1") Console.WriteLine("in play: " + string.Join(", ", pooled));
    }

    /// <summary>
    /// The parameter shown hides the method of that name inside make. SetParent comes before
    /// localPosition, so x and y are relative to the parent.
    /// </summary>
    static GameObject make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, bool shown = false)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y);
        g.SetActive(active);
        if (shown) ui.Add(g);
        return g;
    }

    /// <summary>
    /// The Text starts with null text, so the screen prints "name: " until a script sets it.
    /// </summary>
    static Text text(string name, GameObject parent = null) => make(name, parent).AddComponent<Text>();

    /// <summary>
    /// Only a non-public instance field of that name is filled. A wrong name leaves GetField null,
    /// and SetValue then throws.
    /// </summary>
    static void fill(Component script, string field, object value) =>   // what the engine fills in a serialized field
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    static void menu()
    {
        var m = make("mainMenu").AddComponent<mainMenu>();
        var boats = make("boats");
        // boat0 gets no buy child; boats 1 to 5 each get a buy child.
        for (int i = 0; i < 6; i++)
        {
            var boat = make("boat" + i, boats, false, shown: true);
            if (i > 0) make("buy" + i, boat, shown: true);
        }
        // The fields are filled while the scene is built, before the frame in which the script's
        // Awake and Start run.
        fill(m, "boats", boats);
        fill(m, "money", text("money"));
        fill(m, "bestScore", text("bestScore"));
        fill(m, "playButton", make("playButton", shown: true));
        fill(m, "buyPopUp", make("buyPopUp", active: false, shown: true));
        fill(m, "soundOn", new Sprite { name = "soundOn" });      // blank art
        fill(m, "soundOff", new Sprite { name = "soundOff" });
        var sound = make("sound");
        sound.AddComponent<Image>();
        fill(m, "sound", sound);
        fill(m, "fadeOut", make("fadeOut", active: false, shown: true));
        fill(m, "creditsPanel", make("creditsPanel", active: false, shown: true));
        // These are built on every menu load. AdsController's Awake keeps the first instance
        // across loads and destroys later copies.
        make("leaderBoard").AddComponent<leaderBoardController>();
        make("ads").AddComponent<AdsController>();
    }

    /// <summary>
    /// Each prefab gets a body as its first child, so shown() and Missile's GetChild(0) find it.
    /// Engine.Prefab takes it out of the roots, so it is neither updated nor listed until a copy is
    /// instantiated.
    /// </summary>
    static List<GameObject> prefabs(string tag, params string[] names) => names.Select(name =>
    {
        var g = make(name);
        g.tag = tag;
        if (tag == "missile") g.AddComponent<Missile>();
        else g.AddComponent<rocks>();
        g.AddComponent<Collider2D>();
        make("body", g);
        return Engine.Prefab(g);
    }).ToList();

    static void round()
    {
        var c = make("gameController", y: 20).AddComponent<gameController>();   // the pools wait off screen
        fill(c, "missile", prefabs("missile", "missile1", "missile2"));
        fill(c, "rocks", prefabs("rock", "rock1", "rock2"));
        fill(c, "powerUps", prefabs("powerup", "coin1", "coin2"));
        var boats = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            // The boats stand at y -4. Their spawn children at local y 7 sit at world y 3, inside
            // the screen.
            var boat = make("boat" + i, active: false, y: -4, shown: true);
            boat.tag = "boat";
            // A speed of 1 moves the boat 0.05 a frame at time scale 1, so "hold right 1" runs 20
            // frames and moves it 1.0.
            fill(boat.AddComponent<boatControl>(), "speed", 1f);
            boat.AddComponent<Collider2D>();
            // The hull is the boat's first child, so shown(boat) follows it.
            make("hull", boat);
            foreach (var x in new[] { -2f, -0.7f, 0.7f, 2f }) make("spawn", boat, x: x, y: 7);
            boats.Add(boat);
        }
        fill(c, "boats", boats);
        // Clouds are not prefabs, so they stay in the scene at y 20 with a rocks component.
        fill(c, "clouds", Enumerable.Range(1, 3).Select(i => { var g = make("cloud" + i, y: 20); g.AddComponent<rocks>(); return g; }).ToList());
        fill(c, "money", text("money"));
        fill(c, "score", text("score"));
        var gameOverPanel = make("gameOverPanel", active: false, shown: true);
        fill(c, "gameOverPanel", gameOverPanel);
        fill(c, "endScore", text("endScore", gameOverPanel));
        fill(c, "bestScore", text("bestScore", gameOverPanel));
        fill(c, "adsPanel", make("adsPanel", active: false, shown: true));
        fill(c, "fadeOut", make("fadeOut", active: false, shown: true));
        fill(c, "sound", make("music").AddComponent<AudioSource>());
        fill(c, "pausePanel", make("pausePanel", active: false, shown: true));
        var tutorial = make("tutorialCanvas", active: false);
        // The three pages and their canvas all start inactive.
        for (int i = 0; i < 3; i++) make("tutorialPage" + i, tutorial, false, shown: true);
        fill(c, "tutorialCanvas", tutorial);
        var points = make("points");
        points.tag = "points";
        // Objects are found by these tags. All four points lie at y 4, inside the screen bounds.
        foreach (var x in new[] { -2.5f, -1f, 1f, 2.5f }) make("point", points, x: x, y: 4);
        var cloudPoints = make("cloudpoints");
        cloudPoints.tag = "cloudpoints";
        foreach (var x in new[] { -2f, 0f, 2f }) make("point", cloudPoints, x: x, y: 4.5f);
    }
}
