/*
 * Drives the game from standard input: a background thread queues each line, and the main loop
 * either runs one queued command or steps one engine frame, pacing frames at 60 per second against
 * a stopwatch. Commands run between frames, so several lines in a row all act before the next
 * frame, and "wait" holds back further commands for a count of frames. Run splits a line into
 * words and dispatches on the first. Find resolves names against hierarchy paths, and the two Show
 * overloads print scene or object state. The loop ends on "quit", on application quit, or when
 * input has ended and no wait is pending.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: loads the first scene, runs frames in real time (1/60 s each)
/// and takes typed commands, one a line on standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Frames still to step before the next command is taken; "wait" sets it, and each stepped
    /// frame counts it down.
    /// </summary>
    static int _waitFrames;
    static bool _quit;

    public static int Main(string[] args)
    {
        Scenes.Register();
        // Engine quit and the "quit" command both end the loop, which checks the flag once per
        // pass.
        Application.quitting += () => _quit = true;
        EngineLoop.SceneLoaded += name => Console.WriteLine("scene " + name);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        // ReadLine blocks, so reading runs on its own thread; IsBackground lets the process exit
        // while it still waits for a line, and CompleteAdding at end of input lets the loop see
        // IsCompleted.
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        // A scene name given as the first argument replaces the splash scene.
        SceneManager.LoadScene(args.Length > 0 ? args[0] : SceneName.SplashScene);
        EngineLoop.Step();
        Stopwatch clock = Stopwatch.StartNew();
        // Starts at 1 because one frame has already been stepped.
        long frame = 1;
        while (!_quit)
        {
            string command;
            // A command runs without stepping, and the loop then returns for the next one.
            if (_waitFrames == 0 && lines.TryTake(out command))
            {
                Run(command);
                continue;
            }
            // IsCompleted turns true only once input has ended and every line has been taken, so
            // leftover commands still run first.
            if (_waitFrames == 0 && lines.IsCompleted) break;
            EngineLoop.Step();
            if (_waitFrames > 0) _waitFrames--;
            frame++;
            // Frame n is due n*1000/60 ms after the start: frame 60 is due at 1000 ms, so at 990
            // ms elapsed the sleep is 10. When behind, the sleep is not positive and frames run
            // back to back until caught up.
            int sleep = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (sleep > 0) Thread.Sleep(sleep);
        }
        PlayerPrefs.Save();
        return 0;
    }

    static void Run(string line)
    {
        // Runs of spaces count as one, so a rejoined name always has single spaces.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click": EngineLoop.Click(Find(Rest(w, 1, 0))); break;
                // The last word is the amount and the words between form the name: "drag Scroll
                // View 0.5" drags "Scroll View" by 0.5.
                case "drag": EngineLoop.Drag(Find(Rest(w, 1, 1)), F(w[w.Length - 1])); break;
                case "accel": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
                case "useraccel": Input.gyro.userAcceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
                case "gravity": Input.gyro.gravity = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
                case "attitude": Input.gyro.attitude = new Quaternion(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
                // Seconds become frames at 60 per second: "wait 0.5" gives 30.
                case "wait": _waitFrames = Mathf.RoundToInt(F(w[1]) * 60); break;
                case "show":
                    if (w.Length > 1) Show(Find(Rest(w, 1, 0))); else Show();
                    break;
                case "quit": _quit = true; break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            // Missing words, bad numbers and unknown names all land here, so a bad line prints one
            // error and the loop goes on; the inner exception's message is preferred when there is
            // one.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    // The words from first on, less the last few: names may hold spaces.
    static string Rest(string[] w, int first, int less) { return string.Join(" ", w.Skip(first).Take(w.Length - first - less)); }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // By name or path; among several, an active one that takes taps first.
    public static GameObject Find(string name)
    {
        // The leading slash keeps matches to whole names: "Button/yes" matches
        // "Canvas/PopupShake/Button/yes", but "es" does not match "yes".
        GameObject[] found = EngineLoop.SceneObjects().Where(g => ("/" + Path(g)).EndsWith("/" + name)).ToArray();
        // Active objects rank first, then those with a click handler; the sort is stable, so ties
        // keep scene order.
        GameObject best = found.OrderByDescending(g => g.activeInHierarchy)
            .ThenByDescending(g => g.GetComponent<UnityEngine.EventSystems.IPointerClickHandler>() != null).FirstOrDefault();
        if (best == null) throw new Exception("no object named " + name);
        return best;
    }

    static string Path(GameObject g)
    {
        // Names from the root down, joined by slashes.
        return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
    }

    /// <summary>
    /// Keeps each printed text on one output line.
    /// </summary>
    static string Esc(string s) { return s.Replace("\n", "\\n"); }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        // Only objects active in the hierarchy are listed, with volume given to two decimals such
        // as 0.50.
        foreach (GameObject g in EngineLoop.SceneObjects().Where(g => g.activeInHierarchy))
        {
            Text text = g.GetComponent<Text>();
            if (text != null && text.text != "") Console.WriteLine("text " + Path(g) + ": " + Esc(text.text));
            foreach (AudioSource audio in g.GetComponents<AudioSource>().Where(a => a.isPlaying))
            {
                Console.WriteLine("audio " + Path(g) + ": " + audio.clip.name + " volume " + audio.volume.ToString("F2", CultureInfo.InvariantCulture));
            }
        }
    }

    static void Show(GameObject g)
    {
        Transform t = g.transform;
        Console.WriteLine(Path(g) + " active " + g.activeInHierarchy + " position " + t.position + " rotation " + t.eulerAngles + " tag " + g.tag);
        foreach (Component c in g.GetComponents<Component>())
        {
            SkinnedMeshRenderer r = c as SkinnedMeshRenderer;
            if (r != null)
            {
                Console.WriteLine("  renderer enabled " + r.enabled + " mesh " + Name(r.sharedMesh) + " material " + Name(r.sharedMaterial)
                    + " blendshapes " + string.Join(" ", Enumerable.Range(0, r.blendShapeCount).Select(i => i + "=" + r.GetBlendShapeWeight(i))));
            }
            if (c is Image) Console.WriteLine("  image sprite " + Name(((Image)c).sprite) + " color " + ((Image)c).color);
            if (c is Text) Console.WriteLine("  text " + Esc(((Text)c).text));
            if (c is Animator) Console.WriteLine("  animator " + Name(((Animator)c).runtimeAnimatorController));
            if (c is GvrViewer) Console.WriteLine("  vr mode " + ((GvrViewer)c).VRModeEnabled);
            if (c is Camera) Console.WriteLine("  culling mask " + ((Camera)c).cullingMask);
            if (c is Toggle) Console.WriteLine("  toggle on " + ((Toggle)c).isOn);
            if (c is ScrollRect) Console.WriteLine("  scroll " + ((ScrollRect)c).normalizedPosition);
        }
        // Direct children only, marked when their own active flag is off.
        foreach (Transform child in t) Console.WriteLine("  child " + child.name + (child.gameObject.activeSelf ? "" : " (inactive)"));
    }

    /// <summary>
    /// Prints "none" for a missing reference.
    /// </summary>
    static string Name(UnityEngine.Object o) { return o == null ? "none" : o.name; }
}
