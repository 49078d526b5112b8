// Stand-in for the Unity engine, which is not available here: the host's part. A start or a test
// registers scene builders, loads a scene, sets input and runs frames; the engine's life cycle
// (Awake, OnEnable, Start, Update, coroutines, camera callbacks, destroys) runs here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<Object> destroyQueue = new List<Object>();

        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        private static readonly List<Routine> routines = new List<Routine>();

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private static bool building;

        private static int step;

        private static float fixedTime;

        internal static int pendingScene = -1;

        // Set by Application.Quit.
        public static bool quit;

        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        // Every scene object goes; the builder creates the new ones and sets their fields, and only
        // then do Awake and OnEnable run, in creation order. Statics stay.
        public static void Load(int buildIndex)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Kill(go);
                }
            }

            building = true;
            try
            {
                scenes[buildIndex]();
            }
            finally
            {
                building = false;
            }

            foreach (var go in objects.ToArray())
            {
                RefreshOne(go, false);
            }
        }

        // Takes a built object and its children out of the scene: a prefab or asset that never runs.
        public static void Prefab(GameObject root)
        {
            objects.Remove(root);
            foreach (var child in root.transform.children)
            {
                Prefab(child.gameObject);
            }
        }

        public static void Axis(string name, float value) => Input.axes[name] = value;

        public static void Press(KeyCode key) => Input.down.Add(key);

        public static void Press(string buttonName) => Input.buttons.Add(buttonName);

        // Holding a key or mouse button down also presses it in the first frame.
        public static void Hold(KeyCode key, bool held)
        {
            if (held && Input.held.Add(key))
            {
                Input.down.Add(key);
            }
            else if (!held)
            {
                Input.held.Remove(key);
            }
        }

        public static void MousePosition(Vector3 position) => Input.mousePosition = position;

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            quit = false;
            for (var t = 0f; t < seconds && !quit; t += deltaTime)
            {
                Frame(deltaTime);
            }
        }

        public static void Frame(float deltaTime = 0.02f)
        {
            if (pendingScene >= 0)
            {
                var index = pendingScene;
                pendingScene = -1;
                Load(index);
            }

            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                Resume(wait => wait is WaitForFixedUpdate);
            }

            foreach (var mb in Behaviours(null))
            {
                if (!mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }

            // Scripts get only Start and Update here. Unlike Unity, this stub calls no FixedUpdate
            // or LateUpdate; fixed steps only resume coroutines that wait for WaitForFixedUpdate.
            foreach (var mb in Behaviours(null))
            {
                if (mb.started)
                {
                    Call(mb, "Update");
                }
            }

            Resume(wait => wait == null || wait is WaitForSeconds || wait is WaitForSecondsRealtime);
            foreach (var camera in Object.FindObjectsOfType<Camera>())
            {
                foreach (var callback in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                {
                    foreach (var mb in Behaviours(camera.gameObject))
                    {
                        Call(mb, callback);
                    }
                }
            }

            Resume(wait => wait is WaitForEndOfFrame);
            foreach (var obj in destroyQueue.ToArray())
            {
                if (obj is GameObject go)
                {
                    Kill(go);
                }
                else if (obj is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }

            destroyQueue.Clear();
            Input.EndFrame();
        }

        // Runs Awake and OnEnable for scripts that came on, OnDisable for those that went off.
        internal static void RefreshOne(GameObject go, bool off)
        {
            if (building)
            {
                return;
            }

            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    var on = !off && mb.enabled && go.activeInHierarchy;
                    if (on && !mb.on)
                    {
                        mb.on = true;
                        if (!mb.awoken)
                        {
                            mb.awoken = true;
                            Call(mb, "Awake");
                        }

                        Call(mb, "OnEnable");
                    }
                    else if (!on && mb.on)
                    {
                        mb.on = false;
                        // Here a script's coroutines end whenever it goes off, even when only its
                        // enabled flag is cleared. Unity stops them only when the object is
                        // deactivated or destroyed.
                        routines.RemoveAll(r => ReferenceEquals(r.owner, mb));
                        Call(mb, "OnDisable");
                    }
                }
            }
        }

        internal static void RefreshTree(GameObject go, bool off)
        {
            RefreshOne(go, off);
            foreach (var child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject, off);
            }
        }

        private static void Kill(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }

            RefreshTree(go, true);
            go.transform.SetParent(null, false);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
            {
                c.destroyed = true;
            }

            foreach (var child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        // The running scripts of every scene object, or of one object, in creation order.
        private static IEnumerable<MonoBehaviour> Behaviours(GameObject only)
        {
            foreach (var go in only == null ? objects.ToArray() : new[] { only })
            {
                foreach (var c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.on)
                    {
                        yield return mb;
                    }
                }
            }
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            if (!methods.TryGetValue((mb.GetType(), name), out var method))
            {
                for (var type = mb.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    // Only a parameterless method bound as an Action is called. A Start that
                    // returns IEnumerator fails in CreateDelegate here, while Unity runs such a
                    // Start as a coroutine.
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }

                methods[(mb.GetType(), name)] = method;
            }

            if (method != null)
            {
                ((Action)Delegate.CreateDelegate(typeof(Action), mb, method))();
            }
        }

        // A coroutine runs at once to its first yield, then resumes when its wait is over.
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator enumerator)
        {
            var routine = new Routine { owner = owner, enumerator = enumerator };
            routines.Add(routine);
            Advance(routine);
            return new Coroutine();
        }

        private static void Advance(Routine routine)
        {
            if (!routine.enumerator.MoveNext())
            {
                routines.Remove(routine);
                return;
            }

            var wait = routine.enumerator.Current;
            routine.wait = wait;
            routine.step = step;
            routine.until = wait is WaitForSeconds scaled ? Time.time + scaled.seconds
                : wait is WaitForSecondsRealtime real ? Time.realtimeSinceStartup + real.seconds : 0f;
        }

        // Resumes the coroutines that wait for this point of the frame and yielded before it.
        private static void Resume(Func<object, bool> waitsHere)
        {
            step++;
            foreach (var routine in routines.ToArray())
            {
                if (routines.Contains(routine) && routine.step < step && waitsHere(routine.wait) &&
                    (routine.wait is WaitForSeconds ? Time.time : Time.realtimeSinceStartup) >= routine.until)
                {
                    Advance(routine);
                }
            }
        }

        private sealed class Routine
        {
            public MonoBehaviour owner;

            public IEnumerator enumerator;

            public object wait;

            public int step;

            public float until;
        }
    }
}
