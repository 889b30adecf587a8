// Stand-in for the Unity player loop, not Unity: the host (the example or a test) builds the objects, sets their
// serialized fields, then steps frames. A frame runs Awake, Start, Update, coroutines, Invoke, tweens and LateUpdate,
// then destroys, then loads the scene that SceneManager.LoadScene named by calling SceneBuilder.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static Action<string> SceneBuilder;
        public static string SceneName { get; private set; }
        public static bool HasQuit { get; internal set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Tween> Tweens = new List<Tween>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        internal static string pendingScene;

        public static void Reset()
        {
            Objects.Clear();
            Routines.Clear();
            Invokes.Clear();
            Tweens.Clear();
            Doomed.Clear();
            pendingScene = SceneName = null;
            HasQuit = false;
            Time.time = 0f;
            Time.timeScale = 1f;
            Input.key = null;
            Input.mouse = false;
        }

        public static void PressKey(KeyCode key) => Input.key = key;

        public static void PressMouse(Vector2 position)
        {
            Input.mouse = true;
            Input.mousePosition = position;
        }

        public static void Wait(float seconds)
        {
            for (float waited = 0f; waited < seconds && !HasQuit; waited += FrameTime)
            {
                Step(FrameTime);
            }
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // A new object's Awake waits for the next step here, so a scene built at the end of
            // one step wakes in the following one; Unity calls Awake as the component is added or
            // as the scene loads.
            Each(b => { if (!b.awoken) { b.awoken = true; b.Call("Awake"); } });
            Each(b => { if (b.awoken && b.enabled && !b.started) { b.started = true; b.Call("Start"); } });
            Each(b => { if (b.started && b.enabled) b.Call("Update"); });
            foreach (Coroutine routine in Routines.ToArray())
            {
                // Only a destroyed owner ends a coroutine here; Unity also stops an object's
                // coroutines when the object is deactivated.
                if (!routine.owner.Alive) Routines.Remove(routine);
                else if (Routines.Contains(routine) && Time.time >= routine.resumeAt) Advance(routine);
            }
            foreach (var call in Invokes.ToArray())
            {
                if (Time.time < call.at) continue;
                Invokes.Remove(call);
                if (call.owner.Alive) call.owner.Call(call.method);
            }
            foreach (Tween tween in Tweens.ToArray())
            {
                if (tween.Tick(Time.deltaTime)) Tweens.Remove(tween);
            }
            Each(b => { if (b.started && b.enabled) b.Call("LateUpdate"); });
            foreach (GameObject gameObject in Doomed.ToArray()) Kill(gameObject);
            Doomed.Clear();
            if (pendingScene != null)
            {
                foreach (GameObject gameObject in Objects.ToArray()) Kill(gameObject);
                SceneName = pendingScene;
                pendingScene = null;
                SceneBuilder?.Invoke(SceneName);
            }
            Input.key = null;
            Input.mouse = false;
        }

        internal static void Advance(Coroutine routine)
        {
            if (!routine.routine.MoveNext()) Routines.Remove(routine);
            else routine.resumeAt = Time.time + (routine.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        static void Each(Action<MonoBehaviour> act)
        {
            foreach (GameObject gameObject in Objects.ToArray())
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (gameObject.alive && gameObject.activeInHierarchy) act(behaviour);
                }
            }
        }

        static void Kill(GameObject gameObject)
        {
            if (!gameObject.alive) return;
            foreach (Transform child in gameObject.transform.children.ToArray()) Kill(child.gameObject);
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
            {
                if (behaviour.awoken) behaviour.Call("OnDestroy");
            }
            gameObject.alive = false;
            gameObject.transform.parent = null;
            Objects.Remove(gameObject);
        }
    }
}
