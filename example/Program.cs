// Stand-in for the Unity player: builds the scene the scripts expect, runs Start and the frame loop
// (60 frames a second) with simple physics and triggers, and turns one command a line into touches
// and button clicks. Nothing is drawn: after each command one line tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Builds the game and prints its opening status, then passes each input line to Command and prints
// the reply until input ends. Game owns the scene: its constructor builds every object through Box
// and Ui and records each one in a list, which Send walks to call script methods by name. Frame
// stores the frame's touches in Input, runs each script's Update, then moves the player and sends
// trigger enter and exit messages. Command turns a word either into frames or into direct calls of
// the scripts' button handlers, and Status reports what is visible.
Game game = new Game();
Console.WriteLine(game.Status());
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(game.Command(line));
}
// Runs once input ends and writes the held settings to the file in the working folder.
PlayerPrefs.Save();

public class Game
{
    public readonly GameObject ground, player, pickup;
    public readonly Player1 p1;
    /// <summary>
    /// One Score per row; the six rows sit 5 apart, from z 5 to z 30.
    /// </summary>
    public readonly Score[] rows = new Score[6];
    public readonly Text score = new Text(), welcome = new Text(), tryAgain = new Text();
    /// <summary>
    /// Every object in build order; Send visits them in this order, so scripts get Start and Update
    /// in that order.
    /// </summary>
    readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// Triggers the player overlapped after the last frame; Frame compares each one against this
    /// set, so enter and exit are sent once per change.
    /// </summary>
    readonly HashSet<Collider> touching = new HashSet<Collider>();
    readonly List<Collider> colliders; // every collider but the player's; the scene doesn't change once built

    public Game()
    {
        // Set before Start runs; a touch at x 540 is the middle of the 1080-wide screen.
        Time.deltaTime = 1f / 60;
        Screen.width = 1080;
        // Centred at z 42.3 and 100 deep, the ground spans z -7.7 to 92.3 and x -5 to 5; it is
        // solid, so it stops gravity.
        ground = Box("Ground", new Vector3(0, 0, 42.3f), new Vector3(10, 1, 100), false);
        player = Box("Player", new Vector3(0, 1, 0), new Vector3(1, 1, 1), false);
        // The player starts frozen, so Frame holds it still until a script changes the
        // constraints.
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        p1 = player.AddComponent<Player1>();
        p1.Ground = ground;
        p1.Score = score;
        p1.Welcome = welcome;
        p1.TryAgain = tryAgain;
        p1.pns = Ui("pns", false);
        // Only retOrAd and ret carry a Button, whose hide action Command calls after retry and
        // watch.
        p1.retOrAd = Ui("retOrAd", true);
        p1.ret = Ui("ret", true);
        p1.intro = Ui("intro", false);
        for (int i = 0; i < rows.Length; i++)
        {
            // Each row is a 10-wide trigger strip; its block is a child, so moving the row carries
            // the block, and the block's size in Overlap is 0.2 times 10, which is 2.
            GameObject row = Box("Row", new Vector3(0, 1, 5 * (i + 1)), new Vector3(10, 1, 1), true);
            rows[i] = row.AddComponent<Score>();
            rows[i].player = player;
            Box("Block", row.transform.position, new Vector3(0.2f, 1, 1), true, row).AddComponent<Cubes1>();
        }
        pickup = Box("Pickup", new Vector3(0, 1, 0), new Vector3(1, 1, 1), true);
        pickup.AddComponent<Greens>();
        // Ui objects have no collider and drop out on the null check; the player is left out so it
        // never tests against itself.
        colliders = objects.Select(o => o.GetComponent<Collider>()).Where(c => c != null && c.gameObject != player).ToList();
        // Sent only after every link is set, so Start sees Ground, Score and the canvases.
        Send("Start");
    }

    GameObject Box(string name, Vector3 at, Vector3 scale, bool trigger, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = at;
        o.transform.localScale = scale;
        // The scale doubles as the collider's size in Overlap; a trigger is passed through, while
        // a solid box holds the player up.
        o.AddComponent<Collider>().isTrigger = trigger;
        objects.Add(o);
        return o;
    }

    Canvas Ui(string name, bool button)
    {
        GameObject o = new GameObject(name);
        if (button) o.AddComponent<Button>();
        objects.Add(o);
        // Whether the canvas is enabled is what Status and Press treat as shown.
        return o.AddComponent<Canvas>();
    }

    // Calls the scripts' own methods by name, as Unity does.
    void Send(string method, GameObject on = null, params object[] args)
    {
        // With on null every object is visited, otherwise only that one; a script without the
        // method is skipped by the null check, while one whose parameters do not match args throws
        // from Invoke.
        foreach (MonoBehaviour s in (on == null ? objects : new List<GameObject> { on }).SelectMany(o => o.GetComponents<MonoBehaviour>()))
        {
            s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(s, args);
        }
    }

    /// <summary>
    /// Edges that just touch count as apart: centres 0 and 1 with size 2 give 1 &gt;= 1.
    /// </summary>
    static bool Apart(float a, float b, float size) => Math.Abs(a - b) >= size / 2;

    static bool Overlap(Transform a, Transform b, bool allAxes)
    {
        // With allAxes the sizes are summed, making this a box test in all three axes: a 1-wide
        // player and a 10x1x1 row overlap when the z gap is under 1. Without it, only b's size
        // counts and y is ignored, so it asks whether a's centre lies over b's footprint. Rotation
        // is not taken into account.
        Vector3 p = a.position, q = b.position, s = allAxes ? a.lossyScale + b.lossyScale : b.lossyScale;
        return !Apart(p.x, q.x, s.x) && !Apart(p.z, q.z, s.z) && !(allAxes && Apart(p.y, q.y, s.y));
    }

    public void Frame(params Touch[] touches)
    {
        // An empty array means no touch this frame.
        Input.touches = touches;
        Send("Update");
        Rigidbody rb = player.GetComponent<Rigidbody>();
        if (rb.constraints == RigidbodyConstraints.FreezeAll)
        {
            // Runs after Update, so any velocity a script sets while the player is frozen is
            // dropped.
            rb.velocity = new Vector3(0, 0, 0);
        }
        else
        {
            // Gravity pulls while the centre is not over a solid collider.
            if (!colliders.Any(c => !c.isTrigger && Overlap(player.transform, c.transform, false)))
            {
                // At 60 frames a second each frame takes 0.1635 off the upward speed.
                rb.velocity -= new Vector3(0, 9.81f * Time.deltaTime, 0);
            }
            // At 5 units a second forward, one frame moves the player 5/60, about 0.083.
            player.transform.position += rb.velocity * Time.deltaTime;
        }
        // Checked after the move, so enter and exit reflect the new position.
        foreach (Collider c in colliders.Where(c => c.isTrigger))
        {
            bool now = Overlap(player.transform, c.transform, true);
            if (now == touching.Contains(c)) continue;
            if (now) touching.Add(c); else touching.Remove(c);
            string message = now ? "OnTriggerEnter" : "OnTriggerExit";
            // The trigger gets the player's collider first, then the player gets the trigger's.
            Send(message, c.gameObject, player.GetComponent<Collider>());
            Send(message, player, c);
        }
    }

    void Frames(int n, params Touch[] touches)
    {
        for (int i = 0; i < n; i++) Frame(touches);
    }

    /// <summary>
    /// 0.25 of 1080 puts the touch at x 270, left of the middle; y is always 0.
    /// </summary>
    static Touch At(float part) => new Touch { position = new Vector2(Screen.width * part, 0) };

    public string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing or non-numeric count gives 1; a count of zero or less runs no frames.
        int n = words.Length > 1 && int.TryParse(words[1], out int k) ? k : 1;
        // Whichever retry canvas is enabled; if neither is, Press reports the button as hidden.
        Canvas retry = p1.ret.enabled ? p1.ret : p1.retOrAd;
        switch (words.FirstOrDefault())
        {
            // A frame with no touch comes first, so the touch count goes from 0 to 1 even if the
            // previous command held a touch.
            case "tap": Frame(); Frame(At(0.5f)); break;
            case "left": Frames(n, At(0.25f)); break;
            case "right": Frames(n, At(0.75f)); break;
            case "wait": Frames(n); break;
            // Button commands call the handlers directly and run no frame.
            case "pause": return Press(p1.pns, p1.pause);
            case "resume": return Press(p1.pns, p1.con);
            case "retry": return Press(retry, p1.restart, retry.GetComponent<Button>().hide);
            case "watch": return Press(p1.retOrAd, p1.watchVid, p1.retOrAd.GetComponent<Button>().hide);
            case "close": Advertisement.showing = null; break;
            // An empty line also ends up here, because FirstOrDefault gives null.
            default: return "unknown command: " + line;
        }
        return Status();
    }

    string Press(Canvas canvas, params Action[] clicks)
    {
        if (!canvas.enabled) return "that button is hidden";
        foreach (Action click in clicks) click();
        return Status();
    }

    public string Status()
    {
        Vector3 p = player.transform.position;
        // Names are listed in a fixed order, whatever order the canvases were enabled in.
        IEnumerable<string> shown = new[] { p1.pns, p1.retOrAd, p1.ret, p1.intro }.Where(c => c.enabled).Select(c => c.gameObject.name);
        string line = $"score {score.text} | welcome {welcome.text} | try again {tryAgain.text} | shown [{string.Join(", ", shown)}] | player ({p.x:F2}, {p.y:F2}, {p.z:F2})";
        // Newlines in the texts are written as \n, so the status stays on one line.
        return line.Replace("\n", "\\n") + (Advertisement.isShowing ? " | ad playing: " + Advertisement.showing : "");
    }
}
