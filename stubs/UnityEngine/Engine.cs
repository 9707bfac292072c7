// Stand-in for the Unity engine's own part (Time, Debug, Gizmos, Physics, the serializer and the player loop):
// the example and the tests build scenes in code and run frames through Engine. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Colliders count as points here: one is found only if its transform lies within the
        /// radius, unlike Unity, which tests the collider's shape against the sphere.
        /// </summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            var found = Engine.GameObjects
                .Where(gameObject => (layerMask & (1 << gameObject.layer)) != 0)
                .SelectMany(gameObject => gameObject.Components.OfType<Collider>())
                .Where(collider => collider.enabled && Vector3.Distance(collider.transform.position, position) <= radius)
                .Take(results.Length).ToArray();
            found.CopyTo(results, 0);
            return found.Length;
        }
    }

    public static class Engine
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                             BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly HashSet<Component> Awoken = new HashSet<Component>();
        private static readonly HashSet<Component> Started = new HashSet<Component>();

        /// <summary>Sets serialized fields by name, as a scene file does: Set(component, "field", value, ...).</summary>
        public static T Set<T>(T target, params object[] fieldValues) where T : Object
        {
            for (var i = 0; i < fieldValues.Length; i += 2)
            {
                Fields(target.GetType()).First(field => field.Name == (string)fieldValues[i])
                    .SetValue(target, fieldValues[i + 1]);
            }

            return target;
        }

        /// <summary>One frame of the player loop: Awake, Start, then every FixedUpdate and Update.</summary>
        public static void Frame(float step)
        {
            Time.deltaTime = step;
            var components = GameObjects.SelectMany(gameObject => gameObject.Components).ToList();
            // Awake runs at the next frame here, unlike Unity, which calls it on AddComponent for
            // an active object.
            foreach (var component in components.Where(Awoken.Add))
            {
                Deserialize(component);
                Call(component, "Awake");
            }

            // Start runs here even for disabled behaviours, unlike Unity, which waits until a
            // script is enabled.
            foreach (var component in components.Where(Started.Add))
            {
                Call(component, "Start");
            }

            var behaviours = components.OfType<MonoBehaviour>().ToList();
            // FixedUpdate runs once per frame with the frame step here, unlike Unity's fixed
            // timestep.
            foreach (var method in new[] { "FixedUpdate", "Update" })
            {
                foreach (var behaviour in behaviours.Where(behaviour => behaviour.enabled))
                {
                    Call(behaviour, method);
                }
            }

            Time.time += step;
        }

        public static void Clear()
        {
            GameObjects.Clear();
            Awoken.Clear();
            Started.Clear();
            Time.time = 0f;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(Members))
                {
                    yield return field;
                }
            }
        }

        /// <summary>Unity's serializer leaves no serialized array, List or [Serializable] class null.</summary>
        private static void Deserialize(Component component)
        {
            foreach (var field in Fields(component.GetType()))
            {
                var type = field.FieldType;
                if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || field.GetValue(component) != null)
                {
                    continue;
                }

                if (type.IsArray)
                {
                    field.SetValue(component, Array.CreateInstance(type.GetElementType()!, 0));
                }
                else if (typeof(IList).IsAssignableFrom(type) ||
                         (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass &&
                          type != typeof(string) && !typeof(Object).IsAssignableFrom(type)))
                {
                    field.SetValue(component, Activator.CreateInstance(type));
                }
            }
        }

        private static void Call(Component component, string method)
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var found = type.GetMethod(method, Members, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    found.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
