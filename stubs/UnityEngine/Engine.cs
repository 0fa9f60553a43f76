// Stands in for the Unity engine: time, gamepads, quitting, scene loading and the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame is exactly 1/60 s; Unity measures real frame time.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        // Set by the host: axis values hold until set again, buttons are down for the next frame.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttons = new HashSet<string>();

        public static float GetAxisRaw(string axisName)
        {
            float value;
            // An axis never set reads 0, where Unity throws for an axis not set up.
            axes.TryGetValue(axisName, out value);
            return value;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Contains(buttonName);
        }
    }

    public static class Application
    {
        public static bool hasQuit;

        public static void Quit()
        {
            // Only sets the flag the host loop checks; Unity closes the player.
            hasQuit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static List<Action> scenes = new List<Action>();
        public static int loadedScene = -1;
        static int requested = -1;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        internal static readonly List<(float due, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void LoadScene(int sceneBuildIndex)
        {
            requested = sceneBuildIndex;
        }

        // Runs one frame of 1/60 s.
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;

            List<MonoBehaviour> started = new List<MonoBehaviour>(fresh);
            fresh.Clear();
            // Awake waits for the next frame and runs even on inactive objects; Unity calls it at
            // once on AddComponent for an active object and not while inactive.
            started.ForEach(b => b.Send("Awake"));
            started.ForEach(b => b.Send("Start"));

            SendAll("FixedUpdate");
            Physics();
            SendAll("Update");

            foreach (var call in invokes.ToArray())
            {
                if (call.due <= Time.time && invokes.Remove(call))
                    call.target.Send(call.method);
            }

            if (requested >= 0)
            {
                objects.Clear();
                fresh.Clear();
                invokes.Clear();
                touching.Clear();
                loadedScene = requested;
                requested = -1;
                scenes[loadedScene]();
            }
            Input.buttons.Clear();
        }

        static void Physics()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject o in objects.ToArray())
            {
                Rigidbody body = o.GetComponent<Rigidbody>();
                if (o.activeSelf && body != null)
                {
                    body.velocity = body.velocity * (1 - body.drag * Time.deltaTime);
                    o.transform.position = o.transform.position + body.velocity * Time.deltaTime;
                }
                Collider collider = o.GetComponent<Collider>();
                if (o.activeSelf && collider != null)
                    colliders.Add(collider);
            }

            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Top(a.transform) == Top(b.transform)
                        || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    // Trigger messages need no Rigidbody or isTrigger here, unlike Unity.
                    if (!touching.Contains((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }

        static Transform Top(Transform t)
        {
            return t.parent == null ? t : Top(t.parent);
        }

        static void SendAll(string method)
        {
            foreach (GameObject o in objects.ToArray())
            {
                if (o.activeSelf)
                    Send(o, method);
            }
        }

        static void Send(GameObject o, string method, params object[] args)
        {
            foreach (Component component in o.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                    behaviour.Send(method, args);
            }
        }
    }
}

namespace UnityEngine.UI { }
