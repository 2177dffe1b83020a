// Stand-in for the Unity engine: GameObject (components, activation with its messages, lookups, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        /// <summary>Live GameObjects in creation order.</summary>
        internal static readonly List<GameObject> s_Live = new List<GameObject>();

        private static readonly Dictionary<(Type, string), List<MethodInfo>> s_Receivers = new Dictionary<(Type, string), List<MethodInfo>>();

        internal readonly List<Component> m_Components = new List<Component>();
        private readonly Transform m_Transform;
        internal bool m_ActiveSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            s_Live.Add(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any value is stored in this stub, unlike Unity, which logs an error for a layer outside
        /// 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = m_Transform.m_Parent;
                return m_ActiveSelf && (parent is null || parent.m_GameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            HierarchyActiveChanged(this, wasActive);
        }

        /// <summary>Runs Awake/OnEnable or OnDisable over the tree when its active-in-hierarchy state changed.</summary>
        internal static void HierarchyActiveChanged(GameObject root, bool wasActive)
        {
            bool isActive = root.activeInHierarchy;
            if (isActive && !wasActive)
            {
                Activate(root);
            }
            else if (wasActive && !isActive)
            {
                Deactivate(root);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                component.Activate();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy)
                {
                    Activate(child.m_GameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                component.Deactivate();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    Deactivate(child.m_GameObject);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the [RequireComponent] types first; Awake and OnEnable run before this returns when active.</summary>
        public Component AddComponent(Type componentType)
        {
            // Only the first type named by each RequireComponent is added in this stub, unlike
            // Unity, which also adds the second and third types the attribute can name.
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) is null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = Object.Construct(componentType);
            Object.InitSerializedFields(component);
            Attach(component);
            if (activeInHierarchy)
            {
                component.Activate();
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            Component.s_Live.Add(component);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                // Any T is accepted and simply finds nothing when no component matches, unlike
                // Unity, which throws an ArgumentException when T is neither a Component type nor
                // an interface.
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            CollectComponents(this, false, true, found);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>Self and all descendants, depth first in child order; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                CollectComponents(this, includeInactive, false, found);
            }
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t is object; t = t.m_Parent)
            {
                T component = t.m_GameObject.GetComponent<T>();
                if (component != null && t.m_GameObject.activeInHierarchy)
                {
                    return component;
                }
            }
            return default(T);
        }

        private static void CollectComponents<T>(GameObject go, bool includeInactive, bool selfOnly, List<T> found)
        {
            foreach (Component component in go.m_Components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            if (selfOnly)
            {
                return;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (includeInactive || child.m_GameObject.m_ActiveSelf)
                {
                    CollectComponents(child.m_GameObject, includeInactive, false, found);
                }
            }
        }

        /// <summary>The first active GameObject with that name.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in s_Live)
            {
                // The whole name is compared as it stands, so a path such as "Parent/Child"
                // matches only an object literally named that, unlike Unity, where a name
                // containing '/' is followed down the hierarchy as a path.
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method (public or not, with 0 or 1 parameter) on every MonoBehaviour of this active object.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component component in m_Components.ToArray())
                {
                    MethodInfo method = component is MonoBehaviour ? FindReceiver(component.GetType(), methodName, value) : null;
                    if (method != null && !component.m_Destroyed)
                    {
                        received = true;
                        Component.Invoke(component, method, method.GetParameters().Length == 0 ? null : new object[] { value });
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
            }
        }

        private static MethodInfo FindReceiver(Type type, string methodName, object value)
        {
            List<MethodInfo> candidates;
            if (!s_Receivers.TryGetValue((type, methodName), out candidates))
            {
                candidates = new List<MethodInfo>();
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == methodName && method.GetParameters().Length <= 1)
                        {
                            candidates.Add(method);
                        }
                    }
                }
                s_Receivers[(type, methodName)] = candidates;
            }
            MethodInfo withoutParameter = null;
            MethodInfo withParameter = null;
            foreach (MethodInfo method in candidates)
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    withoutParameter = withoutParameter ?? method;
                }
                else if (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))
                {
                    withParameter = withParameter ?? method;
                }
            }
            return value != null ? withParameter ?? withoutParameter : withoutParameter ?? withParameter;
        }

        internal override void DestroyNow()
        {
            MarkDestroying(this);
            if (activeInHierarchy)
            {
                Deactivate(this);
            }
            SendDestroy(this);
            Transform parent = m_Transform.m_Parent;
            if (parent is object)
            {
                parent.m_Children.Remove(m_Transform);
                m_Transform.m_Parent = null;
            }
            MarkDestroyed(this);
        }

        private static void MarkDestroying(GameObject go)
        {
            go.m_Destroying = true;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroying(child.m_GameObject);
            }
        }

        /// <summary>OnDestroy on each woken component, parent before children.</summary>
        private static void SendDestroy(GameObject go)
        {
            foreach (Component component in go.m_Components.ToArray())
            {
                component.SendOnDestroy();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                SendDestroy(child.m_GameObject);
            }
        }

        /// <summary>Makes the tree compare equal to null, without messages.</summary>
        internal static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            s_Live.Remove(go);
            foreach (Component component in go.m_Components)
            {
                component.m_Destroyed = true;
                Component.s_Live.Remove(component);
                Coroutine.StopAll(component);
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                MarkDestroyed(child.m_GameObject);
            }
        }
    }
}
