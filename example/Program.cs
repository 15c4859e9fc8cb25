// example/ plays Unity's part for the parking game: it builds the scene that the scripts look up,
// sets the fields that Unity's inspector would set, runs frames through the stubs' frame loop
// (UnityEngine.EngineLoop) and takes typed commands on standard input, one a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program
{
    static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
    static GameUI ui;
    static VehicleControl car;
    static Transform arrow;

    static void Main()
    {
        // The invariant culture makes float.TryParse read "0.5" with a dot, and makes "show" and
        // "where" print numbers with a dot whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        BuildWorld();
        BuildUI();
        string line;
        // Input is read until it ends, so the process exits when the script runs out. Frames run
        // only when a "frames" command asks for them.
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with '#' are skipped silently. Any other line that
            // Run rejects is echoed back as unknown.
            if (words.Length > 0 && !words[0].StartsWith("#") && !Run(words))
                Console.WriteLine("unknown command or object: " + line.Trim());
        }
    }

    /// <summary>
    /// A root (null parent) is registered in roots under its name for Find. A child is attached to
    /// its parent's transform instead.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        if (parent == null)
            roots[name] = o;
        else
            o.transform.parent = parent.transform;
        // The position is set after parenting, so x, y, z are relative to the parent. For example,
        // "target" made at 0, 0, 0 sits at its parent's 0, 0.5, 40.
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    // An object by a '/' path from a root, inactive ones included.
    static GameObject Find(string path)
    {
        // The count of 2 keeps the rest of the path whole for Transform.Find.
        // "UI/stage/button1/button00" splits into the root "UI" and "stage/button1/button00".
        string[] names = path.Split('/', 2);
        if (!roots.TryGetValue(names[0], out GameObject root))
            return null;
        // A missing child gives null through the ?., the same as an unknown root. Run treats null
        // as a failed command.
        return names.Length == 1 ? root : root.transform.Find(names[1])?.gameObject;
    }

    static void BuildWorld()
    {
        GameObject carObject = Make("Car", null, 0, 0.5f, 0);
        car = carObject.AddComponent<VehicleControl>();
        BoxCollider body = carObject.AddComponent<BoxCollider>();
        body.size = new Vector3(2, 1, 4);
        // CheckCar is handed the car and its own body collider.
        CheckCar check = carObject.AddComponent<CheckCar>();
        check.player = car;
        check.collider = body;
        arrow = Make("Arrow", carObject, 0, 2, 0).transform;
        arrow.gameObject.AddComponent<FindStage>();

        // Behind the car, in the way of reversing: three obstacles with CheckCar's tags and one
        // untagged, far enough apart that each contact begins anew.
        string[] tags = { "Car", "Untagged", "Tree", "RoadBlock" };
        for (int i = 0; i < tags.Length; i++)
        {
            // The obstacles stand at z -8, -16, -24 and -32, directly behind the car's start at z
            // 0.
            GameObject obstacle = Make("Obstacle" + (i + 1), null, 0, 0.5f, -8 * (i + 1));
            obstacle.tag = tags[i];
            obstacle.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        }

        // Every bay lies 40 ahead of the car. Its arrow faces the car, so a car driven straight in
        // faces against it and parks; in level 2 the arrow faces away, so the car faces the wrong
        // way, and in levels 11 and 18 it faces away too, as their rule wants.
        for (int level = 1; level <= 24; level++)
        {
            // Each level has its own root "targetN", and the bay is its child named "target".
            // Every bay sits at z 40, which is where Game.Park moves the car.
            GameObject bay = Make("target", Make("target" + level, null, 0, 0.5f, 40));
            bay.AddComponent<BoxCollider>().size = new Vector3(4, 2, 6);
            Make("Arrow", bay).transform.localEulerAngles = new Vector3(0, level == 2 || level == 11 || level == 18 ? 0 : 180, 0);
        }

        // GameLogic's fields are set here because no inspector exists. The wall and the wrong-way
        // label start inactive.
        GameLogic logic = Make("Logic", null).AddComponent<GameLogic>();
        logic.player = car;
        GameObject wall = Make("Wall", null);
        wall.SetActive(false);
        logic.targetWall = wall.AddComponent<ParticleSystem>();
        logic.wrongWayLabel = Make("WrongWay", null);
        logic.wrongWayLabel.SetActive(false);
    }

    // The UI's world units are the pixels of the UI camera's screen, with its centre at 0, 0.
    static void BuildUI()
    {
        GameObject root = Make("UI", null);
        ui = root.AddComponent<GameUI>();
        ui.player = car;
        ui.camera = Make("Camera", root).AddComponent<Camera>();

        GameObject game = Make("GameUI", root);
        game.AddComponent<BackWard>();
        Make("center", Make("Action", game, -450, -200));
        Make("left", game, -640, 0);
        Make("right", game, -260, -360);
        GameObject ward = Make("Ward", game, -150, -250);
        Make("Back", ward).SetActive(false);
        Make("For", ward);
        Make("Pause", game, 560, 300);
        Make("Menu", game, -900, 0);
        Make("Restart", game, 0, 100);
        Make("Resume", game, 0, -100);
        Make("Brake", game, 400, -250);
        Make("Acc", game, 560, -250);
        GameObject life = Make("Life", game, -560, 300);
        // life1 to life3 sit 60, 120 and 180 to the right of Life, at x -500, -440 and -380.
        for (int i = 1; i <= 3; i++)
            Make("life" + i, life, 60 * i, 0);
        Make("time", Make("Time", game, 0, 300)).AddComponent<UILabel>().text = "00:00";

        Make("SuccessForm", root);
        GameObject stage = Make("stage", root);
        for (int page = 1; page <= 2; page++)
        {
            GameObject buttons = Make("button" + page, stage);
            for (int i = 0; i < 12; i++)
            {
                // x steps from -375 to 375 by 150 across each row of six, and buttons 00–05 sit at
                // y 100 with 06–11 at y -100. For example, i = 7 gives x = 150·1 − 375 = −225 and
                // y = −100.
                GameObject button = Make("button" + i.ToString("00"), buttons, 150 * (i % 6) - 375, i < 6 ? 100 : -100);
                // The label numbers the level: 12·page − 11 + i. Page 1, i 0 gives 1, and page 2,
                // i 11 gives 24, so the labels cover the 24 bays.
                Make("Label", button).AddComponent<UILabel>().text = (12 * page - 11 + i).ToString();
            }
        }
        GameObject main = Make("MainDlg", root);
        Make("Play", main, 0, 0);
        Make("More", main, 0, -120);
        GameObject music = Make("Music", main, 500, -300);
        Make("Music", music);
        Make("closeMusic", music).SetActive(false);
        GameObject fail = Make("fail", root);
        Make("replay", fail);
        // replay is made before its parent is deactivated, so it exists but stays hidden until
        // fail is shown.
        fail.SetActive(false);
    }

    static bool Run(string[] w)
    {
        // w[1] and w[3] are looked up for every command. For "frames 5" the lookup simply yields
        // null and is ignored.
        GameObject target = w.Length > 1 ? Find(w[1]) : null, argument = w.Length > 3 ? Find(w[3]) : null;
        switch (w[0])
        {
            // A count of zero or a negative count runs no frames but still succeeds.
            case "frames" when w.Length == 2 && int.TryParse(w[1], out int count):
                for (int i = 0; i < count; i++)
                    EngineLoop.Frame();
                return true;
            // With three words the message goes without an argument. A fourth word must name an
            // existing object, or the command fails.
            case "send" when (w.Length == 3 || w.Length == 4 && argument != null) && target != null:
                target.SendMessage(w[2], argument);
                return true;
            // Enum.TryParse is case-sensitive, so "space" fails where "Space" succeeds.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                Input.keysDown.Add(key);
                return true;
            case "touch" when w.Length == 1:
                Input.touches.Clear();
                return true;
            // A single touch replaces any others, and the mouse is moved to the same point.
            case "touch" when w.Length == 3 && float.TryParse(w[1], out float x) && float.TryParse(w[2], out float y):
                Input.mousePosition = new Vector3(x, y, 0);
                Input.touches.Clear();
                Input.touches.Add(new Touch { position = Input.mousePosition });
                return true;
            case "focus" when w.Length == 2 && bool.TryParse(w[1], out bool focus):
                EngineLoop.Focus(focus);
                return true;
            // This sets the world position. The rotation and speed are left as they are.
            case "move" when w.Length == 5 && target != null && float.TryParse(w[2], out float px)
                && float.TryParse(w[3], out float py) && float.TryParse(w[4], out float pz):
                target.transform.position = new Vector3(px, py, pz);
                return true;
            case "show" when w.Length == 1:
                // BuildUI has run before any command, so the "UI" root is always present here.
                Show(roots["UI"].transform, "UI");
                Console.WriteLine("state={0} level={1} unlocked={2} lives={3} time={4} car={5} yaw={6:F1} speed={7:F2} gear={8} arrow={9:F1} volume={10}",
                    ui.state, GameUI.LevelPlay, PlayData.level, GameUI.lifeNum, ui.allTime, car.transform.position,
                    car.transform.eulerAngles.y, car.speed, car.currentGear, arrow.eulerAngles.y, AudioListener.volume);
                return true;
            case "where" when w.Length == 2 && target != null:
                Transform t = target.transform;
                Console.WriteLine("where {0} position={1} rotation={2} scale={3} active={4}", w[1], t.position, t.eulerAngles, t.localScale, target.activeInHierarchy);
                return true;
        }
        // A command word or guard that matches no case lands here, and Main then reports the line.
        return false;
    }

    // The active objects under t, each label with its text and colour.
    static void Show(Transform t, string path)
    {
        // activeSelf is checked before descending, so an inactive object hides its whole subtree
        // from the listing.
        if (!t.gameObject.activeSelf)
            return;
        UILabel label = t.GetComponent<UILabel>();
        // Only green and black get names. Any other colour, including a label's default white,
        // prints through Color.ToString.
        Console.WriteLine(label == null ? path : path + " \"" + label.text + "\" " +
            (label.color == Color.green ? "green" : label.color == Color.black ? "black" : label.color.ToString()));
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), path + "/" + t.GetChild(i).name);
    }
}
