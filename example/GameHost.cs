// Does the engine's part for the game: registers a builder per scene, runs frames, feeds input
// typed as commands and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Turns text commands into engine work: Boot starts the program once, then each Execute runs one
/// command and closes the frame. Everything a player would see is written to the TextWriter given
/// to the constructor.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Every simulated frame advances by a sixtieth of a second, and time-based commands convert
    /// through it; "seconds 0.5" becomes 0.5 / (1/60) = 30 frames.
    /// </summary>
    public const float FrameSeconds = 1f / 60f;
    readonly TextWriter output;

    public GameHost(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Frames, Wait and the stdin loop in Program all stop as soon as this turns true.
    /// </summary>
    public bool HasQuit { get { return Engine.QuitRequested; } }

    /// <summary>A fresh start of the program on the data kept under dataPath (the default when null).</summary>
    public void Boot(string dataPath = null)
    {
        // The data path is the argument if given, else the GAME_DATA_PATH setting, else
        // ".gamedata" made absolute against the current directory.
        Engine.Reset(dataPath ?? Settings.Get("GAME_DATA_PATH", Path.GetFullPath(".gamedata")));
        Engine.Output = output;
        // Builders must be registered before LoadLevel can name a scene.
        Scenes.Register();
        Application.LoadLevel(Constants.Scenes.LOADING);
        Engine.EndOfFrame();
        // Steps at most 600 frames (ten simulated seconds) while the loading scene is still
        // current, and stops early once another level has replaced it. The extra step after the
        // loop runs whichever way the loop ended.
        for (int i = 0; i < 600 && Application.loadedLevelName == Constants.Scenes.LOADING; i++) Engine.Step(FrameSeconds);
        Engine.Step(FrameSeconds);
        output.WriteLine("Scene " + Application.loadedLevelName);
    }

    public void Frames(int count)
    {
        // A count of zero or less runs no frame.
        for (int i = 0; i < count && !HasQuit; i++) Engine.Step(FrameSeconds);
    }

    /// <summary>Runs frames in real time, for answers from the network.</summary>
    public void Wait(float seconds)
    {
        // Uses the wall clock rather than a frame count. Each pass steps one frame, then sleeps
        // (int)16.67 = 16 ms.
        var end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end && !HasQuit)
        {
            Engine.Step(FrameSeconds);
            System.Threading.Thread.Sleep((int)(FrameSeconds * 1000));
        }
    }

    /// <summary>Runs one command line; unknown commands and missing objects are reported, not thrown.</summary>
    public void Execute(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps, so "
        // click  A " becomes ["click", "A"].
        var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # return here, before EndOfFrame, so they cost no
        // frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            // Only the command word is lower-cased; arguments keep their case because object paths
            // are matched by exact name.
            Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
        }
        catch (Exception e)
        {
            // A missing argument, a bad number or a failed lookup is printed as one error line
            // instead of ending the run. For a TargetInvocationException the inner exception's
            // message is printed, since the wrapper's own message does not name the cause.
            output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException.Message : e.Message));
        }
        // The frame is closed after every non-blank line, including ones that failed.
        Engine.EndOfFrame();
    }

    void Run(string command, string[] a)
    {
        switch (command)
        {
            // "frames" with no argument runs a single frame.
            case "frames": Frames(a.Length > 0 ? int.Parse(a[0]) : 1); break;
            case "seconds": Frames((int)Math.Round(Number(a[0]) / FrameSeconds)); break;
            case "wait": Wait(Number(a[0])); break;
            // The scene name is printed after EndOfFrame, so it shows the level that is current
            // once the frame has been closed.
            case "load": Application.LoadLevel(a[0]); Engine.EndOfFrame(); output.WriteLine("Scene " + Application.loadedLevelName); break;
            // The remaining words are joined with single spaces, so "type A  hi   there" sets the
            // text "hi there".
            case "type": Required<UILabel>(a[0]).text = string.Join(" ", a.Skip(1)); break;
            // DontRequireReceiver keeps an object without an OnClick handler from raising an
            // error.
            case "click": Find(a[0]).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); break;
            case "keydown": Input.HostKeyDown(Key(a[0])); break;
            case "keyup": Input.HostKeyUp(Key(a[0])); break;
            case "tap": Required<TBTap>(a[0]).Tap(); break;
            case "press": Required<TBPress>(a[0]).Press(); break;
            case "fingerdown": Required<TBFingerDown>(a[0]).FingerDown(); break;
            case "fingerup": Required<TBFingerUp>(a[0]).FingerUp(); break;
            case "touch":
                // Arguments are x, y, then an optional phase (case-insensitive, default Began) and
                // an optional tap count (default 1).
                Input.HostTouches(new Touch
                {
                    position = new Vector2(Number(a[0]), Number(a[1])),
                    phase = a.Length > 2 ? (TouchPhase)Enum.Parse(typeof(TouchPhase), a[2], true) : TouchPhase.Began,
                    tapCount = a.Length > 3 ? int.Parse(a[3]) : 1
                });
                break;
            // Called with no touches.
            case "untouch": Input.HostTouches(); break;
            // z is optional and defaults to 0.
            case "tilt": Input.HostTilt(new Vector3(Number(a[0]), Number(a[1]), a.Length > 2 ? Number(a[2]) : 0)); break;
            case "pinch":
                // Takes eight numbers, read as four x,y pairs in order.
                FingerGestures.Pinch(new Vector2(Number(a[0]), Number(a[1])), new Vector2(Number(a[2]), Number(a[3])),
                    new Vector2(Number(a[4]), Number(a[5])), new Vector2(Number(a[6]), Number(a[7])));
                break;
            // The phase defaults to "enter". Numbers after it are used as a relative velocity only
            // when there are exactly three of them.
            case "collide": Collide(Find(a[0]), Find(a[1]), a.Length > 2 ? a[2] : "enter", a.Skip(3).Select(Number).ToArray()); break;
            case "trigger":
                // Each object is told of the other's Collider, which can be null when the object
                // has none. Only an enter message is sent.
                Find(a[0]).SendMessage("OnTriggerEnter", Find(a[1]).GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
                Find(a[1]).SendMessage("OnTriggerEnter", Find(a[0]).GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
                break;
            case "drag":
                // Press, one drag by the given delta, and release all happen within the same
                // command.
                var dragged = Find(a[0]);
                dragged.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                dragged.SendMessage("OnDrag", new Vector2(Number(a[1]), Number(a[2])), SendMessageOptions.DontRequireReceiver);
                dragged.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                break;
            case "video":
                // "none" turns video off; any other word must parse, case-insensitively, as a
                // ShowResult, which becomes the next result.
                Advertisement.VideoAvailable = a[0] != "none";
                if (Advertisement.VideoAvailable) Advertisement.NextResult = (ShowResult)Enum.Parse(typeof(ShowResult), a[0], true);
                break;
            case "show": if (a.Length == 0) ShowScreen(); else ShowObject(Find(a[0])); break;
            case "suspend": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "quit": Application.Quit(); break;
            default: output.WriteLine("error: unknown command " + command); break;
        }
    }

    /// <summary>
    /// InvariantCulture makes "0.5" parse the same way under any system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    /// <summary>An object by its path from a root, "Root/Child/Child"; active objects first.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        var found = Engine.RootObjects.Where(r => r.name == parts[0])
            .Select(r => parts.Length == 1 ? r.transform : r.transform.Find(string.Join("/", parts.Skip(1))))
            .Where(t => t != null).OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("no object " + path);
        return found.gameObject;
    }

    static T Required<T>(string path) where T : Component
    {
        var c = Find(path).GetComponent<T>();
        if (c == null) throw new ArgumentException(path + " has no " + typeof(T).Name);
        return c;
    }

    /// <summary>Delivers a collision to both objects: each is told of the other.</summary>
    static void Collide(GameObject a, GameObject b, string phase, float[] velocity)
    {
        var message = phase == "stay" ? "OnCollisionStay" : phase == "exit" ? "OnCollisionExit" : "OnCollisionEnter";
        var relative = velocity.Length == 3 ? new Vector3(velocity[0], velocity[1], velocity[2]) : Vector3.zero;
        var point = (a.transform.position + b.transform.position) / 2;
        var normal = (a.transform.position - b.transform.position).normalized;
        Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
        a.SendMessage(message, new Collision
        {
            gameObject = b, relativeVelocity = relative,
            contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = ca, otherCollider = cb } }
        }, SendMessageOptions.DontRequireReceiver);
        b.SendMessage(message, new Collision
        {
            gameObject = a, relativeVelocity = -relative,
            contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = cb, otherCollider = ca } }
        }, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The active objects, indented by depth, with their labels' texts.</summary>
    public void ShowScreen()
    {
        output.WriteLine("Scene " + Application.loadedLevelName);
        var race = DataModel.RaceManager == null ? null : DataModel.RaceManager.CurrentRace;
        if (race != null && GamePlayManager.instance != null)
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Race {0} distance {1:0.00} points {2:0} gold {3} fuel {4:0.0} health {5:0.0}",
                race.Status, (float)race.Distance, (float)race.PointsWithBonus, (int)race.Gold, race.Fuel, race.Health));
        foreach (var root in Engine.RootObjects) ShowTree(root.transform, 0);
    }

    void ShowTree(Transform t, int depth)
    {
        var go = t.gameObject;
        // Returning here skips the object's whole subtree, so every line printed belongs to an
        // object active in the hierarchy. Objects flagged HideInHierarchy on either the GameObject
        // or the Transform are skipped too.
        if (!go.activeSelf || ((go.hideFlags | t.hideFlags) & HideFlags.HideInHierarchy) != 0) return;
        // Each UILabel's text is quoted and appended, in component order.
        var labels = go.GetComponents<UILabel>().Select(l => " \"" + l.text + "\"");
        output.WriteLine(new string(' ', depth * 2) + go.name + string.Concat(labels));
        foreach (Transform child in t) ShowTree(child, depth + 1);
    }

    /// <summary>One object's components with their public fields.</summary>
    public void ShowObject(GameObject go)
    {
        output.WriteLine(go.name + (go.activeInHierarchy ? "" : " (inactive)"));
        foreach (var c in go.GetComponents<Component>())
        {
            output.WriteLine("  " + c.GetType().Name);
            // Fields declared on UnityEngine.Object itself are left out. The slider's value is
            // printed on its own line after the field list.
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.DeclaringType != typeof(UnityEngine.Object)))
                output.WriteLine("    " + f.Name + " = " + Describe(f.GetValue(c)));
            if (c is UISlider) output.WriteLine("    value = " + Describe(((UISlider)c).value));
        }
    }

    /// <summary>
    /// Material is tested before the general UnityEngine.Object case, because a material is also
    /// such an object. ReferenceEquals checks the plain reference, while the == that follows uses
    /// UnityEngine.Object's own comparison, which can report "null" for an object that still has a
    /// reference. Collections print a type name and a count: a Transform array of three gives
    /// "Transform[3]", and a List&lt;Transform&gt; gives "List[3]" once the generic suffix after
    /// the backtick is cut off.
    /// </summary>
    static string Describe(object value)
    {
        if (value == null) return "null";
        var unityObject = value as UnityEngine.Object;
        var material = value as Material;
        if (material != null) return material.name + " (Material " + material.color + ", " + Describe(material.mainTexture) + ")";
        if (!ReferenceEquals(unityObject, null)) return unityObject == null ? "null" : unityObject.name + " (" + value.GetType().Name + ")";
        if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
        if (value is System.Collections.ICollection && !(value is string)) return (value is Array ? value.GetType().GetElementType().Name : value.GetType().Name.Split('`')[0]) + "[" + ((System.Collections.ICollection)value).Count + "]";
        return value.ToString();
    }
}
