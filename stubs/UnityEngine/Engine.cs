// A plain stand-in for the Unity engine's part that the game's scripts rely on: input, time, the
// log, quitting, and a scene of live objects run in frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // In the order of Input's key names.
    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        Return,
        Escape
    }

    /// <summary>
    /// A key pressed in a frame is down and held in that frame only; the pointer and the mouse
    /// button stay as they are set.
    /// </summary>
    public static class Input
    {
        static readonly string[] keyNames = { "up", "down", "left", "right", "return", "escape" };
        internal static HashSet<string> keys = new HashSet<string>();
        public static Vector3 mousePosition;
        public static bool mouseButton;

        public static void Press(string key)
        {
            keys.Add(key);
        }

        // Held only in the frame it is pressed, so held and down are the same.
        public static bool GetKey(KeyCode key)
        {
            return GetKeyDown(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(keyNames[(int)key]);
        }

        public static bool GetKeyDown(string name)
        {
            return keys.Contains(name);
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.02f; }
        }
    }

    // Printed on standard output.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }

        public static void Quit()
        {
            quitRequested = true;
        }
    }

    /// <summary>
    /// The live objects. Each frame: Start for scripts new since the last frame, then FixedUpdate,
    /// then the mouse messages, then Update; Destroy takes effect at the frame's end.
    /// </summary>
    public static class Scene
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static GameObject hovered;
        static GameObject pressed;
        static bool buttonWasDown;

        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        // Empties the scene and the input for a new run.
        public static void Clear()
        {
            objects.Clear();
            destroyed.Clear();
            started.Clear();
            hovered = null;
            pressed = null;
            buttonWasDown = false;
            Input.keys.Clear();
            Input.mousePosition = Vector3.zero;
            Input.mouseButton = false;
            Application.quitRequested = false;
        }

        public static void Add(GameObject obj)
        {
            objects.Add(obj);
        }

        internal static void Destroy(GameObject obj)
        {
            destroyed.Add(obj);
        }

        internal static Camera FindCamera()
        {
            return objects.Select(obj => obj.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);
        }

        public static void RunFrame()
        {
            // Scripts added during the frame start in the next one.
            List<MonoBehaviour> scripts = objects.SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (started.Add(script))
                {
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                Call(script, "FixedUpdate");
            }
            SendMouseMessages();
            foreach (MonoBehaviour script in scripts)
            {
                Call(script, "Update");
            }
            foreach (GameObject obj in destroyed)
            {
                objects.Remove(obj);
            }
            destroyed.Clear();
            Input.keys.Clear();
        }

        // An exception thrown by a script is logged and the frame goes on.
        static void Call(MonoBehaviour script, string message)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        static void Send(GameObject obj, string message)
        {
            if (objects.Contains(obj))
            {
                foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToList())
                {
                    Call(script, message);
                }
            }
        }

        static bool TakesMouse(GameObject obj)
        {
            return obj.components.OfType<MonoBehaviour>().Any(script => script.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Any(method => method.Name.StartsWith("OnMouse")));
        }

        /// <summary>
        /// The object drawn on top of those whose 1 x 1 square holds the pointer's world point gets
        /// the mouse messages; OnMouseUp goes to the object that got OnMouseDown.
        /// </summary>
        static void SendMouseMessages()
        {
            Camera camera = FindCamera();
            if (camera == null)
            {
                return;
            }
            Vector3 point = camera.ScreenToWorldPoint(Input.mousePosition);
            GameObject top = null;
            int topOrder = int.MinValue;
            foreach (GameObject obj in objects)
            {
                Vector3 position = obj.transform.position;
                if (point.x < position.x - 0.5f || point.x >= position.x + 0.5f
                    || point.y < position.y - 0.5f || point.y >= position.y + 0.5f || !TakesMouse(obj))
                {
                    continue;
                }
                Renderer renderer = obj.GetComponent<Renderer>();
                int order = renderer != null ? renderer.sortingOrder : 0;
                if (order >= topOrder)
                {
                    top = obj;
                    topOrder = order;
                }
            }
            if (top != hovered)
            {
                if (hovered != null)
                {
                    Send(hovered, "OnMouseExit");
                }
                if (top != null)
                {
                    Send(top, "OnMouseEnter");
                }
                hovered = top;
            }
            if (top != null)
            {
                Send(top, "OnMouseOver");
            }
            if (Input.mouseButton && !buttonWasDown && top != null)
            {
                Send(top, "OnMouseDown");
                pressed = top;
            }
            if (!Input.mouseButton && buttonWasDown && pressed != null)
            {
                Send(pressed, "OnMouseUp");
                pressed = null;
            }
            buttonWasDown = Input.mouseButton;
        }
    }
}
