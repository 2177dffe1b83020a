// Stand-in for the Unity engine: Component and Behaviour, with the lifecycle messages called by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        /// <summary>Live components (not Transforms) in creation order: the ones the loop sends messages to.</summary>
        internal static readonly List<Component> s_Live = new List<Component>();

        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        internal GameObject m_GameObject;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableSent;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>Enabled, on an active object and not destroyed: the loop sends it Start/Update/...</summary>
        internal bool IsRunning
        {
            get { return !m_Destroyed && IsEnabled && m_GameObject.activeInHierarchy; }
        }

        /// <summary>Awake once, then OnEnable when enabled; called when the object is or becomes active.</summary>
        internal void Activate()
        {
            if (m_Destroyed)
            {
                return;
            }
            if (!m_Awoken)
            {
                m_Awoken = true;
                SendMessageByName("Awake");
            }
            if (!m_Destroyed && !m_OnEnableSent && IsEnabled && m_GameObject.activeInHierarchy)
            {
                m_OnEnableSent = true;
                SendMessageByName("OnEnable");
            }
        }

        internal void SendOnDisable()
        {
            if (m_OnEnableSent)
            {
                m_OnEnableSent = false;
                SendMessageByName("OnDisable");
            }
        }

        /// <summary>The object became inactive: OnDisable, and its coroutines stop as in Unity.</summary>
        internal void Deactivate()
        {
            SendOnDisable();
            Coroutine.StopAll(this);
        }

        internal void SendOnDestroy()
        {
            m_Destroying = true;
            if (m_Awoken)
            {
                SendMessageByName("OnDestroy");
            }
        }

        internal override void DestroyNow()
        {
            Deactivate();
            SendOnDestroy();
            m_GameObject.m_Components.Remove(this);
            s_Live.Remove(this);
            m_Destroyed = true;
        }

        /// <summary>
        /// Calls a parameterless message method declared anywhere in the runtime type chain, whatever its access,
        /// the most derived declaration first (virtual ones dispatch to the override).
        /// </summary>
        internal void SendMessageByName(string message)
        {
            MethodInfo method;
            Type type = GetType();
            if (!s_Messages.TryGetValue((type, message), out method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[(type, message)] = method;
            }
            if (method != null)
            {
                Invoke(this, method, null);
            }
        }

        /// <summary>An exception in a message is logged and the engine goes on, as in Unity.</summary>
        internal static void Invoke(Component target, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception, target);
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        /// <summary>OnEnable/OnDisable follow the change on an active object; coroutines keep running.</summary>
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
                if (m_GameObject is null || !m_Awoken || !m_GameObject.activeInHierarchy)
                {
                    return;
                }
                if (value)
                {
                    Activate();
                }
                else
                {
                    SendOnDisable();
                }
            }
        }

        internal override bool IsEnabled
        {
            get { return m_Enabled; }
        }
    }
}
