// Stand-in for the Unity engine: the members the scripts call, behaving as Unity does where they rely on it.
// Engine.Frame, the frame loop that the host calls, is the engine's own part, not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine;

public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) {} }
/// <summary>
/// Both attributes do nothing here, whereas Unity adds the component named by RequireComponent
/// whenever the script is added.
/// </summary>
public class RequireComponent : Attribute { public RequireComponent(Type type) {} }

public class Object {
    public string name;
    /// <summary>
    /// Removes a GameObject at once and ignores anything else; Unity destroys after the current
    /// Update loop and also destroys components.
    /// </summary>
    public static void Destroy(Object obj) { Engine.objects.Remove(obj as GameObject); }
}
public class TextAsset : Object {}
public class AudioClip : Object {}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static float Distance(Vector3 a, Vector3 b) { return new System.Numerics.Vector3(a.x - b.x, a.y - b.y, a.z - b.z).Length(); }
}
public struct Rect { public Rect(float x, float y, float width, float height) {} }
public static class Screen { public static int width, height; }
public class Transform { public Vector3 position; }

public class GameObject : Object {
    public Transform transform = new Transform();
    internal List<Component> components = new List<Component>();
    public GameObject(string name) { this.name = name; Engine.objects.Add(this); }
    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
    public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
    public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }
    /// <summary>
    /// A message that no component takes is dropped silently; with its default options, Unity
    /// reports an error for it.
    /// </summary>
    public void SendMessage(string method, object value = null) { foreach (Component c in components) Engine.Send(c, method, value); }
}
public class Component : Object {
    public GameObject gameObject;
    public Transform transform { get { return gameObject.transform; } }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
}
public class MonoBehaviour : Component {
    internal bool started;
    public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }
}

public class WaitForSeconds {
    public float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public class WWW {
    public string text, error;
    public bool isDone;
    public WWW(string url) {
        new HttpClient().GetStringAsync(url).ContinueWith(t => {
            if (t.IsFaulted) error = t.Exception.InnerException.Message; else text = t.Result;
            isDone = true;
        });
    }
}

public static class Application {
    /// <summary>
    /// Both only print the name: no scene is loaded or unloaded and OnLevelWasLoaded is not sent,
    /// unlike Unity.
    /// </summary>
    public static void LoadLevel(string name) { Console.WriteLine("LoadLevel " + name); }
    public static void LoadLevelAdditive(string name) { Console.WriteLine("LoadLevelAdditive " + name); }
}

public class Animator : Component {
    HashSet<string> trueBools = new HashSet<string>();
    string state;
    public void SetBool(string name, bool value) { if (value) trueBools.Add(name); else trueBools.Remove(name); }
    public bool GetBool(string name) { return trueBools.Contains(name); }
    public void Play(string state) { this.state = state; }
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
}
public struct AnimatorStateInfo {
    internal string state;
    public bool IsName(string name) { return name == state; }
}
public class AudioSource : Component {
    public AudioClip clip;
    public void Play() { Console.WriteLine("AudioSource plays " + clip.name); }
}

public class GUILayoutOption {}
// Records what is drawn; the host types into the TextField after a Label, or clicks a Button, for one frame.
public static class GUILayout {
    public static List<string> drawn = new List<string>();
    public static Dictionary<string, string> typed = new Dictionary<string, string>();
    public static string clicked;
    public static void BeginArea(Rect area) {}
    public static void EndArea() {}
    public static void BeginVertical(string style) {}
    public static void EndVertical() {}
    public static void BeginHorizontal() {}
    public static void EndHorizontal() {}
    public static void FlexibleSpace() {}
    public static GUILayoutOption Width(float width) { return null; }
    public static void Box(string text) { drawn.Add(text); }
    public static void Label(string text, params GUILayoutOption[] options) { drawn.Add(text); }
    public static string TextField(string text) {
        typed.TryGetValue(drawn.LastOrDefault() ?? "", out string typing);
        drawn.Add("[" + (typing ?? text) + "]");
        return typing ?? text;
    }
    public static bool Button(string text) { drawn.Add("(" + text + ")"); return text == clicked; }
}

public static class Engine {
    internal static List<GameObject> objects = new List<GameObject>();
    static List<Func<bool>> waiting = new List<Func<bool>>();

    internal static void Send(Component c, string method, object value) {
        MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (m != null) m.Invoke(c, m.GetParameters().Length > 0 ? new[] { value } : null);
    }

    // Runs the routine up to its next yield, then waits for what it yielded, while its object lives.
    internal static void Run(MonoBehaviour owner, IEnumerator routine) {
        if (!routine.MoveNext()) return;
        object y = routine.Current;
        DateTime until = DateTime.Now.AddSeconds(y is WaitForSeconds w ? w.seconds : 0);
        waiting.Add(() => {
            bool live = objects.Contains(owner.gameObject);
            if (live && (DateTime.Now < until || y is WWW www && !www.isDone)) return false;
            if (live) Run(owner, routine);
            return true;
        });
    }

    // Start where due, Update, the coroutines waiting from before, OnGUI; then the host's input ends.
    public static void Frame() {
        List<Func<bool>> due = waiting.ToList();
        SendAll("Update");
        foreach (Func<bool> resume in due) if (resume()) waiting.Remove(resume);
        GUILayout.drawn.Clear();
        SendAll("OnGUI");
        GUILayout.clicked = null;
        GUILayout.typed.Clear();
    }

    static void SendAll(string method) {
        foreach (GameObject o in objects.ToList())
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>())
                if (objects.Contains(o)) {
                    if (!b.started) { b.started = true; Send(b, "Start", null); }
                    Send(b, method, null);
                }
    }
}
