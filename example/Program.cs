/*
 * Runs the game without a display, from a line-based script: Start registers the menu and arena
 * builders as scenes 0 and 1 and loads the menu, and Command turns each script line into stick
 * values, button presses, menu clicks or a number of frames. After each wait, Screen renders the
 * loaded scene as text. The builders name every object, and Command, Screen and the tests find
 * them again with GameObject.Find, so a renamed object must be renamed in both places.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part: builds the two scenes, runs frames and feeds the gamepads from an input script.
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
    }

    public static void Start()
    {
        Application.hasQuit = false;
        // Drops sticks held in an earlier run; time is not reset, so t keeps counting across
        // restarts.
        Input.axes.Clear();
        SceneManager.scenes = new List<Action> { BuildMenu, BuildArena };
        SceneManager.LoadScene(0);
        // This frame still updates whatever scene was loaded before; the menu is built only at its
        // end, after the scene lists are cleared, so its scripts first get Awake and Start on the
        // next frame.
        SceneManager.RunFrame();
    }

    // Plays one line of the input script and returns what it prints.
    public static string Command(string line)
    {
        // Empty words from repeated spaces are dropped, so "wait  1" reads as "wait 1".
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return "";
        float value;
        bool joy = w.Length > 2 && (w[1] == "Joy1" || w[1] == "Joy2");
        // Parsed in the invariant culture, so "0.5" is a half on any locale; commands without a
        // number ignore the result.
        bool number = float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        // Menu exists only in scene 0, so in the arena every click line falls through to the
        // cannot-read reply.
        GameObject menu = GameObject.Find("Menu");

        if (w[0] == "hold" && w.Length == 4 && joy && (w[2] == "Horizontal" || w[2] == "Vertical") && number)
        {
            // The key, such as "Joy1 Horizontal", is what Input.GetAxisRaw looks up, and the value
            // holds until the next hold on that axis.
            Input.axes[w[1] + " " + w[2]] = value;
            return "";
        }
        if (w[0] == "press" && w.Length == 3 && joy && (w[2] == "ButtonX" || w[2] == "ButtonA" || w[2] == "ButtonB"))
        {
            // Buttons are cleared at the end of every frame, so a press is down for one frame
            // only: the first frame of the next wait.
            Input.buttons.Add(w[1] + " " + w[2]);
            return "";
        }
        if (w[0] == "click" && w.Length == 2 && menu != null)
        {
            MenuInteraction buttons = menu.GetComponent<MenuInteraction>();
            switch (w[1])
            {
                case "Play":
                    buttons.GotoScene(1);
                    return "";
                case "Credits":
                    buttons.SwitchCredits(GameObject.Find("Credits"));
                    return "";
                case "Quit":
                    buttons.QuitGame();
                    return Application.hasQuit ? "quit\n" : "";
            }
        }
        if (w[0] == "wait" && w.Length == 2 && number)
        {
            // Runs value times 60 frames, rounded: "wait 0.05" gives 3 frames and "wait 0.02"
            // gives 1.2, so 1; zero or less runs none but still prints the screen.
            for (int i = 0; i < Math.Round(value * 60); i++)
            {
                SceneManager.RunFrame();
            }
            return Screen();
        }
        return "cannot read: " + line + "\n";
    }

    static string Screen()
    {
        string text = string.Format(CultureInfo.InvariantCulture, "t={0:F2} scene={1}", Time.time, SceneManager.loadedScene);
        if (SceneManager.loadedScene == 0)
            return text + " credits=" + GameObject.Find("Credits").activeSelf + " loading=" + GameObject.Find("Loading").activeSelf + "\n";

        GameSystem game = GameObject.Find("GameSystem").GetComponent<GameSystem>();
        // A label counts as shown when its Animator has Visible or Appear set; names come in list
        // order, the five rounds, then Go, Finish and Break.
        IEnumerable<GameObject> labels = game.RoundLabels.Concat(new[] { game.GoLabel, game.FinishLabel, game.BreakLabel })
            .Where(l => l.GetComponent<Animator>().GetBool("Visible") || l.GetComponent<Animator>().GetBool("Appear"));
        text += " labels=" + string.Join(",", labels.Select(l => l.name)) + " camera=" + GameObject.Find("Main Camera").transform.position + "\n";
        foreach (GameObject fighter in game.players)
        {
            Player p = fighter.GetComponent<Player>();
            // form is the index of the first active shape, or -1 if none is; life is the life
            // bar's x scale and power the power bar's y scale, both 1 when built.
            text += string.Format(CultureInfo.InvariantCulture, "{0} at {1} form {2} life {3:F2} power {4:F2} wins {5} alert {6} nopower {7}\n",
                fighter.name, fighter.transform.position, Array.FindIndex(p.shapes, s => s.activeSelf),
                p.lifeBar.transform.localScale.x, p.powerBar.transform.localScale.y,
                p.roundWinIcons.Count(icon => icon.activeSelf), p.alert.activeSelf, p.noPower.activeSelf);
        }
        return text;
    }

    static GameObject Make(string name, GameObject parent = null, bool shown = true)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
            o.transform.parent = parent.transform;
        o.SetActive(shown);
        return o;
    }

    static GameObject Label(string name)
    {
        GameObject label = Make(name);
        label.AddComponent<Animator>();
        return label;
    }

    static void BuildMenu()
    {
        Make("Menu").AddComponent<MenuInteraction>().loadingScreen = Make("Loading", null, false);
        Make("Credits", null, false);
    }

    static void BuildArena()
    {
        Player one = Fighter("Joy1", 1, -10), two = Fighter("Joy2", 2, 10);
        one.opponent = two.gameObject;
        two.opponent = one.gameObject;

        GameSystem game = Make("GameSystem").AddComponent<GameSystem>();
        game.RoundLabels = new[] { "Round1", "Round2", "Round3", "Round4", "Round5" }.Select(Label).ToArray();
        game.GoLabel = Label("Go");
        game.FinishLabel = Label("Finish");
        game.BreakLabel = Label("Break");
        game.players = new[] { one.gameObject, two.gameObject };
        game.loadingScreen = Make("Loading", null, false);
        one.gamesystem = two.gamesystem = game.gameObject;

        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 30, -30);
        camera.AddComponent<Camera>().players = game.players;

        GameObject spikes = Make("Spikes");
        spikes.transform.position = new Vector3(0, 0, 10);
        spikes.AddComponent<Collider>().radius = 2;
        spikes.AddComponent<Pointes>();
    }

    static Player Fighter(string name, int id, float x)
    {
        GameObject body = Make(name);
        body.tag = "Player";
        body.transform.position = new Vector3(x, 0, 0);
        // Drag 4 holds the speed near the game's SPEED of 15.
        body.AddComponent<Rigidbody>().drag = 4;
        body.AddComponent<Collider>().radius = 1;

        Player p = body.AddComponent<Player>();
        p.id = id;
        p.defaultPosition = body.transform.position;
        p.shapes = new GameObject[3];
        for (int i = 0; i < p.shapes.Length; i++)
        {
            GameObject form = p.shapes[i] = Make(name + " Form" + i, body, i == 0);
            form.AddComponent<Animator>();
            VoiceSystem voice = form.AddComponent<VoiceSystem>();
            voice.sounds = new[] { form.AddComponent<AudioSource>(), form.AddComponent<AudioSource>() };
            voice.stepSound = form.AddComponent<AudioSource>();
        }

        GameObject hitBox = Make(name + " HitBox", body);
        // As a child, the hit box's local position turns with the body, so it sits 1.5 ahead of
        // the facing; with radius 0.5 it touches another body of radius 1 whose centre is under
        // 1.5 from it, and physics never pairs it with its own body, which shares its top
        // transform.
        hitBox.transform.localPosition = new Vector3(0, 0, 1.5f);
        hitBox.AddComponent<Collider>().radius = 0.5f;
        hitBox.AddComponent<HitBox>().hitEffect = Make(name + " HitEffect").transform;

        p.shiftshapeEffect = Make(name + " ShiftShapeEffect").transform;
        p.FistEffect = Make(name + " FistEffect").transform;
        p.roundWinIcons = Enumerable.Range(1, 3).Select(i => Make(name + " Win" + i, null, false)).ToArray();
        p.lifeBar = Make(name + " Life");
        p.powerBar = Make(name + " Power");
        p.dustParticleSystem = Make(name + " Dust");
        p.noPower = Make(name + " NoPower", null, false);
        p.alert = Make(name + " Alert", null, false);
        p.sound_Punch = body.AddComponent<AudioSource>();
        p.sound_Die = body.AddComponent<AudioSource>();
        p.sound_shiftShape = body.AddComponent<AudioSource>();
        return p;
    }
}
