// A stand-in for the Unity engine: objects, the scene's game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsInactive
    {
        Exclude,
        Include
    }

    public enum FindObjectsSortMode
    {
        None
    }

    public enum PrimitiveType
    {
        Cylinder,
        Plane
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type[] types;

        public RequireComponent(params Type[] types)
        {
            this.types = types;
        }
    }

    public class Object
    {
        private static int lastID;
        private readonly int id = ++lastID;
        private string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public int GetInstanceID() => id;

        // A destroyed object tests as null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => id;

        // Clones a game object with all its components. Each component is a new instance, so its
        // field initialisers run, and takes only the fields Unity would serialise; references to
        // the original or its components point at the clone.
        public static GameObject Instantiate(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            var map = new Dictionary<Object, Object> { [original] = clone };
            clone.transform.position = original.transform.position;
            clone.transform.rotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components.Skip(1))
            {
                map[c] = clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Component c in original.components.Skip(1))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    // Only public fields are copied here, unlike Unity, which also copies private
                    // fields marked SerializeField.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && Serialised(f.FieldType))
                        {
                            f.SetValue(map[c], Copy(f.GetValue(c), map));
                        }
                    }
                }
            }
            // No Awake runs on the clone here, unlike Unity, which calls it during Instantiate on
            // an active clone.
            clone.SetActive(original.activeSelf);
            return clone;
        }

        /// <summary>
        /// Lists and serialisable classes or structs are not copied here, so the clone keeps its
        /// own initial values, unlike Unity, which copies them.
        /// </summary>
        private static bool Serialised(Type t) =>
            typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t == typeof(string) || t.IsEnum
            || (t.IsArray && t.GetArrayRank() == 1 && Serialised(t.GetElementType()));

        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Copy(a.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }

        // Removes a game object, or one component, from the scene.
        public static void Destroy(Object obj)
        {
            // The object leaves the scene at once here, unlike Unity, which destroys it at the end
            // of the frame.
            if (obj is GameObject go)
            {
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                GameObject.scene.Remove(go.GetInstanceID());
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        public static T FindFirstObjectByType<T>() where T : Object =>
            FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).FirstOrDefault();

        // In creation order.
        public static T[] FindObjectsByType<T>(FindObjectsInactive findObjectsInactive, FindObjectsSortMode sortMode) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in GameObject.scene.Values.ToArray())
            {
                if (go.activeSelf || findObjectsInactive == FindObjectsInactive.Include)
                {
                    found.AddRange(go is T t ? new[] { t } : go.components.OfType<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        // By instance ID, which is the creation order.
        internal static readonly SortedDictionary<int, GameObject> scene = new SortedDictionary<int, GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Attach(new Transform());
            scene.Add(GetInstanceID(), this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;

        /// <summary>
        /// No OnEnable or OnDisable runs here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        private Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type t in required.types.Where(t => GetComponent(t) == null))
                {
                    AddComponent(t);
                }
            }
            // Awake is not called here, unlike Unity, which calls it at once on an active object.
            return Attach((Component)Activator.CreateInstance(type, true));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        private Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = new Mesh();
            // A cylinder gets an empty mesh and no collider here, unlike Unity, which gives it a
            // cylinder mesh and a capsule collider.
            if (type == PrimitiveType.Plane)
            {
                // A 10x10 quad at y = 0, facing up.
                mesh.vertices = new[] { new Vector3(-5, 0, -5), new Vector3(-5, 0, 5), new Vector3(5, 0, -5), new Vector3(5, 0, 5) };
                mesh.triangles = new[] { 0, 1, 2, 2, 1, 3 };
                go.AddComponent<MeshCollider>().sharedMesh = mesh;
            }
            go.AddComponent<MeshFilter>().mesh = mesh;
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    // No parenting: the local values are the world ones.
    public class Transform : Component
    {
        public Vector3 position { get; set; } = Vector3.zero;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }
}
