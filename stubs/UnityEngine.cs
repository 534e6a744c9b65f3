// Stand-in for the Unity engine: what the scripts call, and a frame loop (MonoBehaviour.RunFrame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
    public class GameObject {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Ignores the name argument, whereas Unity's constructor sets the object's name.
        /// </summary>
        public GameObject(string name = null) => transform = AddComponent<Transform>();

        /// <summary>
        /// Sends only Awake and OnEnable; this stub never sends Start or Update, which Unity sends
        /// before the first frame and on every frame, so per-frame work here runs only in
        /// coroutines.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is Behaviour behaviour) {
                behaviour.send("Awake");
                behaviour.enabled = true;
            }
            return component;
        }
    }

    public class Component {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
    }

    public class Transform : Component {
        public readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component {
        private bool isEnabled;

        public bool enabled {
            get => isEnabled;
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public sealed class Coroutine { internal IEnumerator routine; internal double due; }

    public class MonoBehaviour : Behaviour {
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        public Coroutine StartCoroutine(IEnumerator routine) {
            var coroutine = new Coroutine { routine = routine };
            running.Add(coroutine);
            step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => running.Remove(coroutine);

        private static void step(Coroutine coroutine) {
            if (!running.Contains(coroutine)) return;
            if (!coroutine.routine.MoveNext()) running.Remove(coroutine);
            coroutine.due = clock.Elapsed.TotalSeconds + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /** Runs one frame: the coroutines that are due, then those waiting for the end of the frame. */
        public static void RunFrame() {
            Thread.Sleep(10);
            var now = clock.Elapsed.TotalSeconds;
            foreach (var coroutine in running.Where(c => !(c.routine.Current is WaitForEndOfFrame) && c.due <= now).ToList()) step(coroutine);
            foreach (var coroutine in running.Where(c => c.routine.Current is WaitForEndOfFrame).ToList()) step(coroutine);
        }
    }

    /// <summary>
    /// Timed by the wall clock in step, not by Unity's scaled game time.
    /// </summary>
    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame {}

    public static class Application { public static string dataPath; }

    public static class Debug {
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public struct Vector2 { public float x, y; }

    public struct Rect {
        public float width, height;
        public Vector2 size => new Vector2 { x = width, y = height };
    }

    public class RectTransform { public Rect rect; }

    public class Texture { public int width, height; }

    public class Texture2D : Texture {}

    public class RenderTexture : Texture {
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture { width = width, height = height };
        /// <summary>
        /// Does nothing, unlike Unity, which returns the texture to a pool that GetTemporary
        /// reuses; here GetTemporary always makes a new one.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture texture) {}
    }

    public class Canvas : Behaviour {}

    /// <summary>
    /// The type argument is ignored, whereas Unity adds the required component when this one is
    /// added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) {} }
}

namespace UnityEngine.UI {
    public class RawImage : MonoBehaviour {
        public Texture texture;
        public RectTransform rectTransform = new RectTransform();
    }
}

namespace UnityEngine.EventSystems {
    public class BaseEventData {}
    public class PointerEventData : BaseEventData {}
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
}

namespace UnityEngine.Serialization {
    public class FormerlySerializedAsAttribute : Attribute {}
}
