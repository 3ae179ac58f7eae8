/*
 * Puts the engine, statics, player prefs, button listeners and fake sensor input back to a known
 * state before loading a scene, and wraps the lookups, clicks and time steps the tests share.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Starts the game afresh in a scene, as a new run of the player would.</summary>
static class Game
{
    /// <summary>
    /// Scene registration runs once per process; later starts skip it.
    /// </summary>
    static bool _registered;

    public static void Start(string scene, int trainingType = 4, int clearCount = 10)
    {
        if (!_registered)
        {
            Scenes.Register();
            _registered = true;
        }
        EngineLoop.Reset();
        // Clears HomeControl's private static initialized flag by reflection, so each start treats
        // the home scene as a first visit.
        typeof(HomeControl).GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        PlayerPrefs.DeleteAll();
        UtilButton.ClearLisner();
        AppBase.trainingType = trainingType;
        AppBase.trainingClearCount = clearCount;
        AppBase.vrCameraEnabled = true;
        // Zeroes the accelerometer and gyro so no motion carries over from an earlier test.
        Input.acceleration = Vector3.zero;
        Input.gyro.userAcceleration = Vector3.zero;
        Input.gyro.gravity = Vector3.zero;
        Input.gyro.attitude = Quaternion.identity;
        SceneManager.LoadScene(scene);
        // One step runs the loaded scene's start-up before the test looks at it.
        EngineLoop.Step();
    }

    public static string Scene { get { return SceneManager.GetActiveScene().name; } }
    public static GameObject Find(string name) { return Program.Find(name); }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static void Click(string name) { EngineLoop.Click(Find(name)); }
    public static void Seconds(float seconds) { EngineLoop.StepSeconds(seconds); }

    /// <summary>Holds the accelerometer at x y z for 0.4 s, long enough for the game's low-pass filter to settle.</summary>
    public static void Accel(float x, float y, float z)
    {
        Input.acceleration = new Vector3(x, y, z);
        EngineLoop.Step(24);
    }

    public static bool Playing(string clip)
    {
        // True when any AudioSource on the AudioManager is playing a clip with that name.
        return SingletonMono<AudioManager>.Instance.GetComponents<AudioSource>().Any(a => a.isPlaying && a.clip.name == clip);
    }
}
