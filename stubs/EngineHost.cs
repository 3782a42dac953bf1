// Stand-in for the Unity engine: the host's part. It holds the one world of objects and runs its
// frames; the program that drives the game sets the gamepad, clicks UI objects and registers the
// code that makes each scene through it, and nothing else.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string sceneName = "";
        internal static bool loading;
        static string sceneToLoad;
        static double fixedTime;

        /// <summary>Set by Application.Quit: the host's run ends.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Starts afresh with no objects.</summary>
        public static void Reset()
        {
            objects.Where(o => o.transform.parent is null).ToList().ForEach(Remove);
            toDestroy.Clear();
            Physics.contacts.Clear();
            Gamepad.values.Clear();
            Gamepad.pressFrames.Clear();
            sceneName = "";
            sceneToLoad = null;
            QuitRequested = false;
            fixedTime = Time.elapsed = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
        }

        public static void SetControl(string path, Vector2 value) => Gamepad.values[path] = value;

        public static void SetControl(string path, bool pressed)
        {
            if (pressed && !(Gamepad.values.TryGetValue(path, out object was) && (bool)was))
            {
                Gamepad.pressFrames[path] = Time.frameCount + 1;
            }
            Gamepad.values[path] = pressed;
        }

        /// <summary>Clicks the active UI object of that name; false when there is none to click.</summary>
        public static bool Click(string name)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                return false;
            }
            Button button = target.GetComponent<Button>();
            // In this stub onClick runs whether or not the Button is enabled or interactable,
            // unlike Unity, where a Button that is not interactable ignores clicks.
            button?.onClick.Invoke();
            IPointerClickHandler[] handlers = target.components.OfType<IPointerClickHandler>().ToArray();
            foreach (IPointerClickHandler handler in handlers)
            {
                handler.OnPointerClick(new PointerEventData());
            }
            return button != null || handlers.Length > 0;
        }

        /// <summary>Runs frames of 1/60 s: starts, fixed steps, updates, coroutines, then the
        /// end-of-frame destroys and scene load.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Time.frameCount++;
                // Each frame lasts exactly 1/60 s times timeScale in this stub, where Unity
                // measures the real time the frame took.
                Time.deltaTime = Time.timeScale / 60f;
                Time.elapsed += Time.deltaTime;
                Broadcast(null);
                for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
                {
                    Broadcast("FixedUpdate");
                    Physics.Simulate();
                }
                Broadcast("Update");
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                    {
                        if (coroutine.Ready && behaviour.gameObject.activeInHierarchy)
                        {
                            coroutine.Step();
                        }
                    }
                    behaviour.coroutines.RemoveAll(c => c.done);
                }
                toDestroy.ForEach(Remove);
                toDestroy.Clear();
                if (sceneToLoad != null)
                {
                    Load(sceneToLoad);
                }
            }
        }

        static MonoBehaviour[] Behaviours() => objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.destroyed)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                    if (message != null)
                    {
                        Send(behaviour, message);
                    }
                }
            }
        }

        static void Send(MonoBehaviour behaviour, string message, object arg = null)
        {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
            {
                method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(behaviour.GetType(), message)] = method;
            }
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        internal static void Send(GameObject target, string message, object arg)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Send(behaviour, message, arg);
            }
        }

        /// <summary>Awake once, then OnEnable, when the object becomes active.</summary>
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled)
            {
                Send(behaviour, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour behaviour)
        {
            if (behaviour.awoken && behaviour.enabled)
            {
                Send(behaviour, "OnDisable");
            }
            behaviour.StopAllCoroutines();
        }

        /// <summary>True when the object is the top one or under it, every object between active.</summary>
        static bool Under(GameObject o, GameObject top, bool activeOnly)
        {
            for (Transform t = o.transform; t is not null; t = t.parent)
            {
                if ((object)t.gameObject == top)
                {
                    return true;
                }
                if (activeOnly && !t.gameObject.activeSelf)
                {
                    return false;
                }
            }
            return false;
        }

        internal static void SetActive(GameObject target, bool value)
        {
            bool was = target.activeInHierarchy;
            target.activeSelf = value;
            // While a scene is being built, SetActive here calls no Awake, OnEnable or OnDisable,
            // unlike Unity, which calls them at once; Load wakes the active objects afterwards.
            if (loading || was == target.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject o in objects.Where(o => Under(o, target, true)).ToArray())
            {
                foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (value)
                    {
                        Wake(behaviour);
                    }
                    else
                    {
                        Sleep(behaviour);
                    }
                }
            }
        }

        internal static void Destroy(GameObject target) => toDestroy.Add(target);

        static void Remove(GameObject target)
        {
            foreach (GameObject o in objects.Where(o => Under(o, target, false)).ToArray())
            {
                if (o.activeInHierarchy)
                {
                    o.components.OfType<MonoBehaviour>().ToList().ForEach(Sleep);
                }
                o.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList().ForEach(b => Send(b, "OnDestroy"));
                o.destroyed = true;
                o.transform.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
        }

        internal static void RequestLoad(string name)
        {
            if (scenes.ContainsKey(name))
            {
                sceneToLoad = name;
            }
            else
            {
                Console.WriteLine($"scene: nothing is registered as {name}, nothing loads");
            }
        }

        /// <summary>Destroys what DontDestroyOnLoad does not keep, makes the new scene with every field
        /// set, and only then wakes its active objects.</summary>
        static void Load(string name)
        {
            sceneToLoad = null;
            objects.Where(o => o.transform.parent is null && !o.keep).ToList().ForEach(Remove);
            int first = objects.Count;
            loading = true;
            scenes[name]();
            loading = false;
            sceneName = name;
            foreach (GameObject o in objects.Skip(first).Where(o => o.activeInHierarchy).ToArray())
            {
                o.components.OfType<MonoBehaviour>().ToList().ForEach(Wake);
            }
            Console.WriteLine($"scene: {name} loaded");
        }
    }
}
