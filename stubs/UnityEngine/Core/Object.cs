// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and their lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class Object
    {
        internal bool destroyed;
        private string mName = "";

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go)
            {
                return Prefab.Clone(go);
            }
            if (original is Component c)
            {
                GameObject copy = Prefab.Clone(c.gameObject);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            // Only GameObjects and Components can be copied here, where Unity's Instantiate also
            // clones other Objects such as materials and ScriptableObjects.
            throw new ArgumentException("The Object to instantiate is null or not a GameObject or Component.");
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Simulation.destroyQueue.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                // A Transform is removed like any other component here, where Unity refuses to
                // destroy a Transform and logs an error.
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Simulation.objects)
            {
                if (go.activeInHierarchy)
                {
                    // Only components are searched, so asking for GameObject gives null here,
                    // where Unity returns an active GameObject.
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed)
                        {
                            return t;
                        }
                    }
                }
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        private bool mActiveSelf = true;
        private Transform mTransform;

        /// <summary>
        /// A plain field that takes any number, where Unity's layer property accepts only 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.gameObject = this;
            components.Add(mTransform);
            if (inScene)
            {
                this.inScene = true;
                Simulation.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return inScene && !destroyed && mActiveSelf
                    && (mTransform.parent is null || mTransform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            mActiveSelf = value;
            Simulation.ActivationChanged(this, was);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type);
            if (activeInHierarchy)
            {
                Simulation.Wake(c);
            }
            return c;
        }

        internal Component AttachComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(mTransform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.CopyFrom(mTransform);
                    rt.gameObject = this;
                    components[components.IndexOf(mTransform)] = rt;
                    mTransform.destroyed = true;
                    mTransform = rt;
                }
                return mTransform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                Simulation.StopCoroutines(mb, null);
            }
            if (c is Behaviour b && b.enabledCalled)
            {
                b.enabledCalled = false;
                Simulation.Send(b, "OnDisable");
            }
            if (c is Behaviour b2 && b2.awoken)
            {
                Simulation.Send(b2, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            if (was)
            {
                Simulation.Deactivate(this);
            }
            foreach (Transform child in mTransform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && b.awoken)
                {
                    Simulation.Send(b, "OnDestroy");
                }
                c.destroyed = true;
            }
            destroyed = true;
            mTransform.DetachFromParent();
            Simulation.objects.Remove(this);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed)
                {
                    received |= Simulation.Send(mb, methodName, value);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Simulation.objects)
            {
                // The name is matched whole, so a path with slashes finds nothing here, unlike
                // Unity, which follows such a path down the hierarchy.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy)
                {
                    if (value && !enabledCalled)
                    {
                        enabledCalled = true;
                        Simulation.Send(this, "OnEnable");
                    }
                    else if (!value && enabledCalled)
                    {
                        enabledCalled = false;
                        Simulation.Send(this, "OnDisable");
                    }
                }
            }
        }
    }
}
