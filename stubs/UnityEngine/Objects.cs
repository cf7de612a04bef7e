// A stand-in for Unity: objects, components and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            return !(obj is null) && !obj.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects are destroyed, and at once; Unity also destroys a single component,
            // and it defers destruction to the end of the frame.
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                Engine.Remove(go, true);
            }
        }

        // A copy of the object's GameObject with its children and components; references inside it point inside the copy.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            Copy(source, map);
            foreach (Object copy in map.Values)
            {
                Remap(copy, map);
            }
            Transform root = ((GameObject)map[source]).transform;
            root.m_parent = null;
            root.gameObject.name = source.name + "(Clone)";
            root.position = position;
            root.rotation = rotation;
            return (T)map[original];
        }

        static void Copy(GameObject go, Dictionary<Object, Object> map)
        {
            map[go] = (Object)go.MemberwiseClone();
            Engine.s_objects.Add((GameObject)map[go]);
            foreach (Component c in go.m_components)
            {
                map[c] = (Object)c.MemberwiseClone();
                if (map[c] is MonoBehaviour script)
                {
                    // The copies get Awake and Start at the next Engine.Frame; Unity calls Awake
                    // on an active instance inside Instantiate itself.
                    script.m_awoken = script.m_started = false;
                }
            }
            foreach (Transform child in go.transform)
            {
                Copy(child.gameObject, map);
            }
        }

        static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            for (System.Type type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(copy);
                    if (value is Object obj && map.ContainsKey(obj))
                    {
                        field.SetValue(copy, map[obj]);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        var copied = (IList)System.Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            copied.Add(item is Object o && map.ContainsKey(o) ? map[o] : item);
                        }
                        field.SetValue(copy, copied);
                    }
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            m_transform = AddComponent<Transform>();
            Engine.s_objects.Add(this);
        }

        public Transform transform { get { return m_transform; } }

        public bool activeInHierarchy
        {
            get { return this && m_active && (m_transform.m_parent is null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
            m_active = value;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return m_components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            m_components.Add(component);
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object carries gives an empty array; Unity throws for a tag that is
            // not defined.
            return Engine.s_objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // The engine's own work for the component, once a frame after the scripts' Update.
        internal virtual void EngineUpdate()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }
    }

    // Position and rotation are world values; children move and turn with their parent.
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();

        public Vector3 position
        {
            get { return m_parent is null ? m_localPosition : m_parent.position + m_parent.rotation * m_localPosition; }
            set { m_localPosition = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                m_parent?.m_children.Remove(this);
                m_parent = value;
                value?.m_children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            rotation = rotation * Quaternion.AngleAxis(angle, axis);
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToList().GetEnumerator();
        }
    }
}
