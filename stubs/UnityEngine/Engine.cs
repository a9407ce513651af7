// A plain stand-in for the Unity engine, written from this game's calls: the frame that the host
// runs, time, mouse input, the camera and the log. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The objects of the active scene and the frame that the host runs over them.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(GameObject target, float due)> destroys = new List<(GameObject, float)>();

        /// <summary>
        /// Takes a template out of the scene, as a prefab asset is kept out of it.
        /// </summary>
        public static GameObject Prefab(GameObject template)
        {
            objects.Remove(template);
            return template;
        }

        /// <summary>
        /// One frame: Start before the first Update, the mouse-down message, Update, the due
        /// coroutines and the due Destroys. A scaled time of seconds passes.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.time += seconds * Time.timeScale;
            EachBehaviour(Wake);
            if (Input.leftButtonDown)
            {
                Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider?.gameObject.SendMessage("OnMouseDown");
            }
            EachBehaviour(behaviour =>
            {
                Wake(behaviour);
                behaviour.Call("Update");
            });
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                GameObject owner = coroutine.owner.gameObject;
                if (owner.destroyed || !owner.activeInHierarchy || (coroutines.Contains(coroutine) && Time.time >= coroutine.resumeAt && !coroutine.Step()))
                {
                    coroutines.Remove(coroutine);
                }
            }
            foreach ((GameObject target, float due) in destroys.Where(d => Time.time >= d.due).ToList())
            {
                destroys.Remove((target, due));
                DestroyNow(target);
            }
            Input.leftButtonDown = false;
        }

        internal static void DestroyNow(GameObject target)
        {
            target.destroyed = true;
            objects.Remove(target);
            foreach (Transform child in target.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
        }

        private static void EachBehaviour(Action<MonoBehaviour> action)
        {
            foreach (GameObject obj in objects.ToList())
            {
                foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!obj.destroyed && obj.activeInHierarchy && behaviour.enabled)
                    {
                        action(behaviour);
                    }
                }
            }
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.started)
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
        }
    }

    /// <summary>
    /// Scaled game time; a timeScale of 0 stops it.
    /// </summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time;
    }

    /// <summary>
    /// The mouse, as the host sets it for one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool leftButtonDown;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && leftButtonDown;
        }
    }

    /// <summary>
    /// The one camera: screen and world points are the same.
    /// </summary>
    public class Camera
    {
        public static readonly Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// Writes log lines to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Inspector heading; has no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
