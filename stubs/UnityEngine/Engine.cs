// Stand-in of the Unity engine for running these scripts here: the frame loop, time, coroutines,
// animation events and scene loading. Engine is the host's side: it registers the scene builders
// and runs the frames. Nothing is drawn and no sound is played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builder of each scene, by its number, as the host registers it.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int scene { get; private set; }
        public static bool running { get; internal set; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> destroyAt = new List<(Object, float)>();
        internal static int? sceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float at;
        }

        /// <summary>Clears the engine's state and builds the first scene.</summary>
        public static void Begin(int index)
        {
            Time.time = 0;
            Time.timeScale = 1;
            routines.Clear();
            destroyAt.Clear();
            running = true;
            Load(index);
        }

        /// <summary>An object held outside the scene: it gets no calls until it is instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name) { prefab = true };
            roots.Remove(prefab);
            return prefab;
        }

        /// <summary>Every object of the running scene, parents before their children.</summary>
        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        /// <summary>One frame of the given real seconds: a pending scene load, Start, Update,
        /// coroutines, animation events, then the destroys that are due.</summary>
        public static void Step(float seconds)
        {
            if (sceneToLoad is int index) Load(index);
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Component> shown = All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            List<MonoBehaviour> behaviours = shown.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours) Call(b, "Update");
            foreach (Routine r in routines.ToList().Where(r => Time.time >= r.at)) Advance(r);
            foreach (Animation a in shown.OfType<Animation>())
            {
                a.played += Time.deltaTime;
                while (a.next < a.clip.events.Count && a.clip.events[a.next].time <= a.played)
                {
                    string function = a.clip.events[a.next++].functionName;
                    // A function that no behaviour of the object has is skipped silently here.
                    // Unity logs an error for an animation event without a receiver.
                    foreach (MonoBehaviour b in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(b, function);
                }
            }
            foreach (var due in destroyAt.Where(d => d.at <= Time.time).ToList())
            {
                destroyAt.Remove(due);
                if (due.obj is GameObject g) Kill(g);
            }
        }

        static void Load(int index)
        {
            sceneToLoad = null;
            foreach (GameObject g in roots.ToList()) Kill(g);
            scene = index;
            scenes[index]();
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ToList().ForEach(c => Kill(c.gameObject));
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            roots.Remove(g);
        }

        internal static void Call(Component c, string method) =>
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null);

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            // Only destroying the owner ends a coroutine here. In Unity, deactivating the owner's
            // object also stops its coroutines.
            if (r.owner.destroyed || !r.body.MoveNext()) routines.Remove(r);
            else r.at = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static GameObject Copy(GameObject original)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component))
            {
                // Every field of each copied component is copied, including private and
                // unserialized ones, and references into the original's tree are mapped onto the
                // copy. Unity's Instantiate copies only serialized fields.
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        f.SetValue(pair.Value, value != null && map.TryGetValue(value, out object inCopy) ? inCopy : value);
                    }
            }
            // Awake runs on every copied component, even under an inactive object. Unity waits to
            // call Awake on an inactive object until it is first activated.
            foreach (Component c in map.Values.OfType<Component>().ToList()) Call(c, "Awake");
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name) { active = original.active };
            map[original] = copy;
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                Component added = (Component)Activator.CreateInstance(c.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Application
    {
        public static void Quit() => Engine.running = false;
    }

    /// <summary>A legacy-style animation: its clip's events call methods of the object's behaviours
    /// as game time passes from the object's start.</summary>
    public class Animation : Component
    {
        public AnimationClip clip;
        internal float played;
        internal int next;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent e)
        {
            events.Add(e);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the start of the next frame, once every object of this one is destroyed.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
