// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): only what the game's scripts and the example call. Engine.cs runs it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        private Object Live => Destroyed ? null : this;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a?.Live, b?.Live);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies the whole object tree with its components; references inside the tree point at the
        /// copy's own parts. The copy is active, as one made from a prefab asset is.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, map);
            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(Engine.Fields | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }

            // Unlike Unity, which gives a clone the original's active state, this stub always
            // makes the copy active.
            copy.activeSelf = true;
            Engine.Wake(copy);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.LocalPosition = source.transform.LocalPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.Components.Skip(1))
            {
                // MemberwiseClone copies every field, unserialized ones too, unlike Unity, whose
                // Instantiate copies only serialized fields and leaves the rest at their initial
                // values.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.Awoken = false;
                }

                copy.Components.Add(clone);
                map[component] = clone;
            }

            foreach (var child in source.transform.Children)
            {
                copy.transform.Attach(Copy(child.gameObject, map).transform);
            }

            return copy;
        }

        /// <summary>
        /// Marks the object, and a GameObject's components and children, destroyed at once; a destroyed
        /// GameObject leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unlike Unity, where a destroyed object compares unequal to null until the current
            // frame's updates end, here it counts as null at once.
            obj.Destroyed = true;
            if (obj is Component component)
            {
                component.gameObject.Components.Remove(component);
                return;
            }

            var gameObject = (GameObject)obj;
            gameObject.Components.ForEach(c => c.Destroyed = true);
            foreach (var child in gameObject.transform.Children)
            {
                Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// A component gives an InvalidCastException here, unlike Unity, which keeps the
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).Kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.Objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy =>
            activeSelf && !Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Add(new T());
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        private T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            Components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Position follows the parent by translation only.
    /// </summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        internal Vector3 LocalPosition;

        public Transform parent { get; private set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            get => parent == null ? LocalPosition : parent.position + LocalPosition;
            set => LocalPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            var stays = position;
            parent?.Children.Remove(this);
            parent = null;
            newParent?.Attach(this);
            position = stays;
        }

        internal void Attach(Transform child)
        {
            child.parent = this;
            Children.Add(child);
        }

        /// <summary>
        /// Only a direct child of exactly this name is found; unlike Unity, a path such as "a/b" is
        /// not followed.
        /// </summary>
        public Transform Find(string childName) => Children.FirstOrDefault(c => c.name == childName);

        public int GetSiblingIndex() =>
            (parent?.Children ?? Engine.Objects.Select(o => o.transform).Where(t => t.parent == null).ToList())
            .IndexOf(this);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Awoken;

        /// <summary>
        /// Runs the routine to its first yield now; it goes on after each frame's Updates while the object
        /// stays active.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { Owner = this, Routine = routine };
            Engine.Coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal float ResumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }
}
