// Stand-in for the Unity engine's scene objects (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, Collider): a plain object tree, not the engine. Engine.cs runs it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.GameObjects.Add(this);
        }

        public int layer { get; set; }
        public Transform transform { get; }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.name = name;
            component.gameObject = this;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>
        /// includeInactive is ignored, since objects here have no active state; Unity skips
        /// inactive children unless it is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.Components.OfType<T>()
                .Concat(transform.Children.SelectMany(child => child.GetComponentsInChildren<T>(includeInactive)))
                .ToArray();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position adds only the parent's position here, ignoring the parent's rotation,
            // unlike Unity.
            get => _parent == null ? _localPosition : _parent.position + _localPosition;
            set => _localPosition = _parent == null ? value : value - _parent.position;
        }

        public void SetParent(Transform parent)
        {
            var worldPosition = position;
            _parent?.Children.Remove(this);
            _parent = parent;
            _parent?.Children.Add(this);
            position = worldPosition;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Only the enabled flag counts here; Unity also requires the game object to be active.
        /// </summary>
        public bool isActiveAndEnabled => enabled;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>A point collider at its transform.</summary>
    public class Collider : Behaviour
    {
    }
}
