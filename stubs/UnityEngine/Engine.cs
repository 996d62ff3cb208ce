// Stands in for part of Unity's engine: the player loop that the host program drives. Boot
// registers the scenes' builders and builds scene 0; Frame runs one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static bool loading;

        public static void Boot(params Action[] scenes)
        {
            objects.ToList().ForEach(Kill);
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            Physics2D.touching.Clear();
            Input.down.Clear();
            Input.horizontal = 0;
            Time.frameCount = 0;
            Application.quitRequested = false;
            SceneManager.builders = scenes;
            Load(0);
        }

        /// <summary>
        /// Each frame runs exactly one FixedUpdate and one physics step of a fixed 0.02 s, whereas
        /// Unity may run none or several per rendered frame.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            Live<Animator>().ForEach(a => a.Step());
            // A coroutine ends with its object's destroy or deactivation.
            coroutines.RemoveAll(c => !c.owner || !c.owner.gameObject.activeInHierarchy);
            coroutines.Where(c => Time.time >= c.resumeAt - 0.0001f).ToList().ForEach(Resume);
            foreach (var i in invokes.ToList())
            {
                if (Time.time >= i.at - 0.0001f)
                {
                    invokes.Remove(i);
                    if (i.owner)
                    {
                        Call(i.owner, i.method);
                    }
                }
            }
            toDestroy.ForEach(Kill);
            toDestroy.Clear();
            if (SceneManager.pending >= 0)
            {
                Load(SceneManager.pending);
            }
            Input.down.Clear();
        }

        // Destroys every root not kept by DontDestroyOnLoad, builds the scene, then wakes it.
        static void Load(int index)
        {
            SceneManager.pending = -1;
            objects.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(Kill);
            loading = true;
            SceneManager.builders[index]();
            loading = false;
            SceneManager.loaded = index;
            objects.ToList().ForEach(Awaken);
        }

        static void Kill(GameObject o)
        {
            Children(o).ForEach(Kill);
            o.destroyed = true;
            objects.Remove(o);
        }

        static List<GameObject> Children(GameObject o) => objects.Where(c => c.transform.parent == o.transform).ToList();

        internal static List<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToList();
        }

        // Start where due, then the message to every enabled script on an active object.
        static void Send(string message)
        {
            foreach (var m in Live<MonoBehaviour>().Where(m => !m.started))
            {
                m.started = true;
                Call(m, "Start");
            }
            foreach (var m in Live<MonoBehaviour>().Where(m => m.started))
            {
                if (m.enabled && m.gameObject.activeInHierarchy)
                {
                    Call(m, message);
                }
            }
        }

        internal static void Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, m.GetParameters().Length == 0 ? null : args);
        }

        // Awake once, when the object is first active in its hierarchy.
        internal static void Awaken(GameObject o)
        {
            if (loading || !o.activeInHierarchy)
            {
                return;
            }
            foreach (var m in o.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            Children(o).ForEach(Awaken);
        }

        internal static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            // Any yielded value other than WaitForSeconds, such as another coroutine, resumes one
            // frame later, where Unity waits for that coroutine to finish.
            c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime);
        }

        // Copies the object with its children and components; references into the original
        // point at the copy's own parts.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original, map);
            root.transform.parent = null;
            foreach (var c in map.Values.OfType<Component>())
            {
                foreach (var f in c.GetType().GetFields())
                {
                    if (f.GetValue(c) is Object v && map.TryGetValue(v, out var copy))
                    {
                        f.SetValue(c, copy);
                    }
                }
            }
            Awaken(root);
            return root;
        }

        static GameObject Copy(GameObject o, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(o.name) { layer = o.layer, activeSelf = o.activeSelf };
            map[o] = copy;
            copy.components.Clear();
            foreach (var c in o.components)
            {
                // Components are copied field by field, so collection fields such as an Animator's
                // dictionaries stay shared with the original, whereas Unity's Instantiate gives
                // the copy its own.
                var k = c.Copy();
                if (k is MonoBehaviour m)
                {
                    m.awoken = m.started = false;
                }
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = copy.GetComponent<Transform>();
            Children(o).ForEach(child => Copy(child, map));
            return copy;
        }
    }
}
