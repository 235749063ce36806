// Stand-in for the Unity engine's player loop. Not Unity's API: the host fills the build list,
// runs frames and holds the input here, and the scripts' callbacks run in Unity's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene names and builders by build index, filled by the host.</summary>
        public static readonly List<(string Name, Action Build)> Scenes = new List<(string, Action)>();
        /// <summary>The 2D values the host holds on input controls, by binding path.</summary>
        public static readonly Dictionary<string, Vector2> Controls = new Dictionary<string, Vector2>();
        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        internal static bool Loading;
        internal static int ActiveScene, Frame, NextId;
        internal static int? PendingScene;
        private static bool _released;

        public static bool Running { get; internal set; } = true;
        public static IEnumerable<GameObject> Objects => Live;

        public static void ReleaseMouse() => _released = true;

        /// <summary>
        /// Runs one frame: Start, Update, coroutines, tweens, then the destroys and the scene load
        /// asked for during it. True when a scene was loaded.
        /// </summary>
        public static bool Step()
        {
            Frame++;
            Time.time += Time.deltaTime;
            Input.MouseUp = _released;
            _released = false;
            var behaviours = Behaviours(0);
            foreach (var b in behaviours.Where(b => Runs(b) && !b.Started))
            {
                b.Started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(Runs))
                Call(b, "Update");
            foreach (var c in Coroutines.Where(c => c.Since < Frame).ToList())
                if (Coroutines.Contains(c))
                    c.Step();
            Tween.AdvanceAll(Time.deltaTime);
            foreach (var go in Doomed.ToList())
                DestroyNow(go);
            Doomed.Clear();
            Input.MouseUp = false;
            if (PendingScene is not int index)
                return false;
            Load(index);
            return true;
        }

        /// <summary>Forgets every object and all state, for a new start in the same process.</summary>
        public static void Reset()
        {
            Live.Clear();
            Coroutines.Clear();
            Doomed.Clear();
            Controls.Clear();
            Tween.Active.Clear();
            PendingScene = null;
            Frame = 0;
            Time.time = 0;
            Running = true;
            _released = false;
            Application.ClearQuitting();
        }

        private static void Load(int index)
        {
            PendingScene = null;
            foreach (var go in Live.Where(o => !o.Kept).ToList())
                DestroyNow(go);
            ActiveScene = index;
            var first = NextId;
            Loading = true;
            try
            {
                Scenes[index].Build();
            }
            finally
            {
                Loading = false;
            }
            Console.WriteLine($"[scene] {Scenes[index].Name} loaded");
            foreach (var b in Behaviours(first))
                if (!b.Awoken && b.gameObject.activeInHierarchy)
                    Wake(b);
        }

        /// <summary>
        /// Scripts with equal execution order run in creation order here, an order Unity does not
        /// promise.
        /// </summary>
        private static List<Behaviour> Behaviours(int firstId) => Live.SelectMany(o => o.Components)
            .OfType<Behaviour>().Where(b => b.Id >= firstId)
            .OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0)
            .ThenBy(b => b.Id).ToList();

        private static bool Runs(Behaviour b) =>
            b.Awoken && b.enabled && !b.gameObject.Destroyed && b.gameObject.activeInHierarchy;

        internal static void Wake(Behaviour b)
        {
            if (!b.Awoken)
            {
                b.Awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
                Call(b, "OnEnable");
        }

        internal static void Sleep(Behaviour b)
        {
            if (!b.Awoken || !b.enabled)
                return;
            Call(b, "OnDisable");
            Coroutines.RemoveAll(c => c.Owner == b);
        }

        internal static void DestroyNow(GameObject go)
        {
            if (!Live.Remove(go))
                return;
            foreach (var child in Live.Where(o => o.transform.parent == go.transform).ToList())
                DestroyNow(child);
            foreach (var b in go.Components.OfType<Behaviour>().Where(b => b.Awoken))
            {
                if (go.activeInHierarchy)
                    Sleep(b);
                Call(b, "OnDestroy");
            }
            go.Destroyed = true;
        }

        /// <summary>Calls a script's message method; an exception is logged and the frame goes on.</summary>
        internal static void Call(object target, string method, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly;
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var m = type.GetMethod(method, flags);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    // Only the exception's type and message are printed; Unity's console also logs
                    // its stack trace, and the frame likewise goes on.
                    Log(e.InnerException);
                }
                return;
            }
        }

        public static void Log(Exception e) => Console.WriteLine($"{e.GetType().Name}: {e.Message}");
    }
}
