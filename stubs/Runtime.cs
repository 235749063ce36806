// Stand-in for Unity's runtime services: Application, Time, Input, Cursor, JsonUtility (through
// Newtonsoft.Json), SceneManager and the CharacterController's collisions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DefaultCompany", "Game");

        /// <summary>Settable here so tests can point it at a temporary folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set => _persistentDataPath = value;
        }

        public static event Action quitting;

        /// <summary>Raises quitting, destroys every object and ends the host's loop.</summary>
        public static void Quit()
        {
            quitting?.Invoke();
            foreach (var go in Engine.Live.ToList())
                Engine.DestroyNow(go);
            Engine.Running = false;
        }

        internal static void ClearQuitting() => quitting = null;
    }

    public static class Time
    {
        /// <summary>
        /// Each frame counts as exactly 0.02 s here, while Unity measures the real time between
        /// frames.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool MouseUp;
        /// <summary>
        /// Only button 0 can ever report here; Unity reports a release for every mouse button.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && MouseUp;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    /// <summary>Writes the fields that are public or [SerializeField], not properties, as Unity does.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
            { ContractResolver = new FieldResolver() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) => type
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).ToList<MemberInfo>();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
            {
                var property = base.CreateProperty(member, serialization);
                property.Readable = property.Writable = true;
                return property;
            }

            /// <summary>Like Unity, fills a class that has no parameterless constructor without calling one.</summary>
            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                var contract = base.CreateObjectContract(type);
                contract.DefaultCreator ??= () => RuntimeHelpers.GetUninitializedObject(type);
                return contract;
            }
        }
    }

    /// <summary>An axis-aligned box around the object's position.</summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Vector3 center, float radius)
        {
            // This box ignores the object's rotation and has no center offset; Unity's box turns
            // with its transform.
            var p = transform.position;
            var d = new Vector3(Gap(center.x - p.x, size.x), Gap(center.y - p.y, size.y), Gap(center.z - p.z, size.z));
            return d.magnitude <= radius;
        }

        private static float Gap(float offset, float size) => Math.Max(Math.Abs(offset) - size / 2, 0);
    }

    public class ControllerColliderHit
    {
        internal ControllerColliderHit(GameObject gameObject) => this.gameObject = gameObject;
        public GameObject gameObject { get; }
    }

    /// <summary>A sphere of its radius; it does not block, it reports each collider it overlaps after a move.</summary>
    public class CharacterController : Component
    {
        public float radius = 0.5f;

        public void Move(Vector3 motion)
        {
            transform.position += motion;
            var boxes = Engine.Live.Where(o => o != gameObject).SelectMany(o => o.Components)
                .OfType<BoxCollider>().ToList();
            foreach (var box in boxes)
                if (box.gameObject.activeInHierarchy && box.Overlaps(transform.position, radius))
                    foreach (var b in gameObject.Components.OfType<MonoBehaviour>().ToList())
                        Engine.Call(b, "OnControllerColliderHit", new ControllerColliderHit(box.gameObject));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => Engine.Scenes[buildIndex].Name;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.PendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.ActiveScene };
    }
}
