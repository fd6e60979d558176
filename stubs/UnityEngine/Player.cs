// Stand-in for Unity's player: the frame loop (Awake, Start, FixedUpdate, physics, Update,
// coroutines), messages by name, scenes and prefabs, with Time, SceneManager, Application,
// AsyncOperation, WaitForSeconds and Debug. The host (example/) registers scenes and plays frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Player
    {
        public const float k_Step = 0.02f;

        internal static List<GameObject> s_Objects = new List<GameObject>();
        static List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static List<(MonoBehaviour owner, IEnumerator routine, double wake)> s_Routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static bool s_Building, s_PrefabMode;
        internal static int s_Loaded = -1, s_Pending = -1;
        internal static AsyncOperation s_Async;
        internal static double s_Time;

        // A program start: no objects, scenes, time or loaded PlayerPrefs.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
                go.MarkDestroyed();
            s_Objects.Clear();
            s_Scenes.Clear();
            s_Routines.Clear();
            s_Loaded = s_Pending = -1;
            s_Async = null;
            s_Time = 0;
            Time.timeScale = 1;
            PlayerPrefs.s_Values = null;
        }

        public static void AddScene(string name, Action build) { s_Scenes.Add((name, build)); }

        internal static int SceneIndex(string name) { return s_Scenes.FindIndex(s => s.name == name); }

        // Objects created by build are kept out of the scene: never updated, never found.
        public static GameObject Prefab(Func<GameObject> build)
        {
            s_PrefabMode = true;
            try { return build(); }
            finally { s_PrefabMode = false; }
        }

        internal static void Register(GameObject go)
        {
            go.m_Prefab = s_PrefabMode;
            if (!s_PrefabMode)
                s_Objects.Add(go);
        }

        public static void Play(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / k_Step); i++)
                Frame();
        }

        // The components of type T on active scene objects.
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is T t)
                            list.Add(t);
                    }
                }
            }
            return list;
        }

        static void Frame()
        {
            Time.deltaTime = k_Step * Time.timeScale;
            s_Time += Time.deltaTime;
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.m_Awoken && !b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.m_Started && !b.m_Destroyed)
                    Call(b, "FixedUpdate", null);
            }
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
            {
                if (b.m_Started && !b.m_Destroyed)
                    Call(b, "Update", null);
            }
            foreach (var r in s_Routines.ToArray())
            {
                if (r.wake <= s_Time + 1e-6 && s_Routines.Remove(r))
                    StartCoroutine(r.owner, r.routine);
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);

            // Scenes are swapped at the end of the frame.
            int next = s_Pending;
            if (next < 0 && s_Async != null && s_Async.allowSceneActivation)
                next = s_Async.m_Scene;
            if (next >= 0)
                LoadNow(next);
        }

        static void LoadNow(int index)
        {
            s_Pending = -1;
            s_Async = null;
            foreach (GameObject go in s_Objects)
            {
                if (!go.Root().m_Persistent)
                    go.MarkDestroyed();
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Loaded = index;
            s_Building = true;
            try { s_Scenes[index].build(); }
            finally { s_Building = false; }
            foreach (GameObject go in s_Objects.ToArray())
                AwakeTree(go);
        }

        // Awake for the components of an active object that have not had it yet, children too.
        internal static void AwakeTree(GameObject go)
        {
            if (s_Building || go.m_Prefab || !go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Awoken && !c.m_Destroyed)
                {
                    c.m_Awoken = true;
                    Call(c, "Awake", null);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                AwakeTree(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // A coroutine ends when its object is deactivated or destroyed.
            if (!owner || !owner.gameObject.activeInHierarchy || !routine.MoveNext())
                return;
            // Any other yielded value, an AsyncOperation or a nested IEnumerator included, waits
            // only one frame here; Unity waits for the operation or runs the nested routine to its
            // end.
            var wait = routine.Current as WaitForSeconds;
            s_Routines.Add((owner, routine, wait == null ? s_Time + k_Step / 2 : s_Time + wait.m_Seconds));
        }

        // Messages are found by name through reflection, any visibility, as Unity does.
        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1)
                        found = m;
                }
            }
            return s_Methods[(type, name)] = found;
        }

        internal static bool Call(Component c, string name, object[] args)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
                return false;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        value = mapped;
                    f.SetValue(to, value);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Player.s_Time; } }
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int m_Scene;
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        public static int loadedLevel { get { return Player.s_Loaded; } }

        public static void LoadLevel(int index) { Player.s_Pending = index; }

        /// <summary>
        /// Only prints the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// An unknown name gives index -1, so nothing loads and nothing is reported; Unity logs an
        /// error for a scene missing from the build.
        /// </summary>
        public static void LoadScene(string name) { Player.s_Pending = Player.SceneIndex(name); }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            return Player.s_Async = new AsyncOperation { m_Scene = Player.SceneIndex(name) };
        }
    }
}
