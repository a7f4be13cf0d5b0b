// Stand-in for Unity's player loop and input module: the host (example, tests) advances frames,
// presses keys, taps and drags objects, and reads what an object shows.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineDriver
    {
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "CatCafe");
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>After LateUpdate, every frame, with Time.deltaTime (scaled by Time.timeScale).</summary>
        public static event Action<float> OnFrame;

        /// <summary>While set, behaviours activated stay asleep; clearing it wakes them (Awake, OnEnable) in
        /// order, as a loaded scene's objects are active but asleep while the scene is injected.</summary>
        public static bool HoldAwake
        {
            get => Held != null;
            set
            {
                var held = Held;
                Held = value ? held ?? new System.Collections.Generic.List<MonoBehaviour>() : null;
                if (!value && held != null) held.ForEach(b => { if (!b._destroyed && b._go.Live) b.Activate(); });
            }
        }

        internal static System.Collections.Generic.List<MonoBehaviour> Held;

        /// <summary>One frame: Start (first frame of a behaviour), Update, coroutines, LateUpdate, OnFrame, then
        /// the objects destroyed during the frame go. Awake/OnEnable run at AddComponent/activation.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            var live = Engine.Objects.Where(g => g.Live).SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (b._started || !b.isActiveAndEnabled || b._destroyed) continue;
                b._started = true;
                if (Engine.Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            Send(live, "Update");
            Engine.StepCoroutines();
            Send(live, "LateUpdate");
            OnFrame?.Invoke(Time.deltaTime);
            if (_unloading)
            {
                _unloading = false;
                foreach (GameObject g in Engine.Objects.Where(g => g.transform._parent == null && !g._keptOnLoad).ToList()) Object.Destroy(g);
            }
            Engine.FlushDestroy();
        }

        private static void Send(System.Collections.Generic.List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
                if (b._started && b.isActiveAndEnabled && !b._destroyed) Engine.Call(b, message);
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (int i = (int)Math.Ceiling(seconds / deltaTime - 1e-4); i > 0; i--) Frame(deltaTime);
        }

        /// <summary>Destroys every object (with OnDisable/OnDestroy), drops coroutines and keys, time back to 0.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Engine.Objects.Where(g => g.transform._parent == null).ToList()) Engine.DestroyNow(g);
            Engine.Objects.Clear();
            Engine.Coroutines.Clear();
            Engine.Pending.Clear();
            Held = null;
            Input.Pressed.Clear();
            Input.Down.Clear();
            Time.Reset();
        }

        /// <summary>OnApplicationPause(paused) to every active behaviour, as the engine sends when the app
        /// goes to the background and comes back.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Engine.Objects.Where(g => g.Live).SelectMany(g => g._components.OfType<MonoBehaviour>()).ToList())
            {
                var m = b.isActiveAndEnabled ? b.GetType().GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                try { m?.Invoke(b, new object[] { paused }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        /// <summary>As a scene load: every root object goes at the end of the next frame, those made in that
        /// frame too, but those kept with DontDestroyOnLoad.</summary>
        public static void UnloadScene() => _unloading = true;

        private static bool _unloading;

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Pressed.Add(key);

        /// <summary>Pointer down and click at once, each to the nearest object (itself or a parent) with
        /// an enabled handler, as the event system does.</summary>
        public static void Tap(GameObject go)
        {
            if (!CanPoint(go)) return;
            var data = new PointerEventData { position = ScreenPoint(go) };
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        /// <summary>Pointer down, then five drag steps of delta/5 (screen pixels) with a frame after each,
        /// then end drag.</summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            if (!CanPoint(go)) return;
            var data = new PointerEventData { position = ScreenPoint(go) };
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            data.pointerDrag = Execute<IDragHandler>(go, h => { }) ?? go;
            const int steps = 5;
            for (int i = 0; i < steps; i++)
            {
                data.position += delta / steps;
                Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                Frame();
            }
            Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
        }

        private static bool CanPoint(GameObject go)
        {
            if (go != null && go.activeInHierarchy) return true;
            Debug.LogWarning("No pointer event: " + (go == null ? "object missing" : go.name + " is not active"));
            return false;
        }

        /// <summary>Where the object is on screen: UI positions are screen pixels; world objects go through the main camera.</summary>
        private static Vector2 ScreenPoint(GameObject go)
        {
            Camera cam = Camera.main;
            return go.transform is RectTransform || cam == null ? go.transform.position : cam.WorldToScreenPoint(go.transform.position);
        }

        private static GameObject Execute<T>(GameObject go, Action<T> handle) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject._components.Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try { handle(h); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return t.gameObject;
            }
            return null;
        }

        /// <summary>The object's line (active, position, what its renderers and graphics show) and its children's.</summary>
        public static string Describe(GameObject go)
        {
            if (go == null) return "(missing)";
            var sb = new StringBuilder(Line(go));
            foreach (Transform child in go.transform) sb.Append('\n').Append("  ").Append(Line(child.gameObject));
            return sb.ToString();
        }

        private static string Line(GameObject go)
        {
            var sb = new StringBuilder(go.name + (go.activeInHierarchy ? " [active]" : go.activeSelf ? " [inactive parent]" : " [inactive]"));
            sb.Append(" pos ").Append(go.transform.position);
            foreach (Component c in go._components)
            {
                switch (c)
                {
                    case Text t: sb.Append($" Text \"{t.text}\" {t.color}"); break;
                    case TextMesh t: sb.Append($" TextMesh \"{t.text}\" {t.color}"); break;
                    case Image i: sb.Append($" Image {i.sprite?.name ?? "none"} {i.color}" + $" fill {i.fillAmount:0.###}" + (i.enabled ? "" : " (disabled)")); break;
                    case RawImage r: sb.Append($" RawImage {r.texture?.name ?? "none"} {r.color}"); break;
                    case SpriteRenderer s: sb.Append($" Sprite {s.sprite?.name ?? "none"} {s.color}" + (s.enabled ? "" : " (disabled)")); break;
                    case Button _: sb.Append(" Button"); break;
                }
            }
            return sb.ToString();
        }
    }
}
