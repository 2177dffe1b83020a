// Stand-in for the Unity engine: Object (names, Unity null semantics, Instantiate, deferred Destroy) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static readonly List<Object> s_PendingDestroy = new List<Object>();

        internal string m_Name;
        internal bool m_Destroyed;
        internal bool m_Destroying;

        /// <summary>A component shares its GameObject's name, as in Unity.</summary>
        public string name
        {
            get
            {
                Component component = this as Component;
                return component is object && component.m_GameObject is object ? component.m_GameObject.m_Name : m_Name;
            }
            set
            {
                Component component = this as Component;
                if (component is object && component.m_GameObject is object)
                {
                    component.m_GameObject.m_Name = value;
                }
                else
                {
                    m_Name = value;
                }
            }
        }

        /// <summary>A destroyed object compares equal to null, like Unity's native-object check.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject is null && other is object)
            {
                return false;
            }
            return this == otherObject;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        // True while a script's constructor and instance field initializers run.
        internal static bool s_Constructing;

        /// <summary>Makes a script; calls the engine forbids in its constructor and field initializers throw meanwhile.</summary>
        internal static Component Construct(Type type)
        {
            bool outer = s_Constructing;
            s_Constructing = true;
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            finally
            {
                s_Constructing = outer;
            }
        }

        internal static bool IsNull(Object obj)
        {
            return obj is null || obj.m_Destroyed;
        }

        /// <summary>Destroyed at the end of the current frame (EngineLoop), not at once.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Unity refuses to destroy an asset this way unless allowDestroyingAssets is passed, while
        /// this stub takes no such argument and destroys any object at once.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj) && !obj.m_Destroying)
            {
                obj.DestroyNow();
            }
        }

        /// <summary>Assets just become null; GameObject and Component run their messages.</summary>
        internal virtual void DestroyNow()
        {
            m_Destroyed = true;
        }

        internal static void FlushPendingDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in pending)
                {
                    DestroyImmediate(obj);
                }
            }
        }

        internal static void ClearPendingDestroys()
        {
            s_PendingDestroy.Clear();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        /// <summary>
        /// A GameObject or Component clones its whole GameObject tree; the clone's components wake after the tree is
        /// built. Any other Object is copied shallowly.
        /// </summary>
        private static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject;
            if (source is null && original is Component)
            {
                source = ((Component)original).m_GameObject;
            }
            if (source is null)
            {
                // Unlike Unity, which gives an instantiated ScriptableObject or Material its own
                // copy of the data, this copy is shallow, so reference-typed fields such as a
                // Material's property dictionaries stay shared with the original.
                Object copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> clones = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, clones);
            root.m_Name = source.m_Name + "(Clone)";
            root.transform.position = position ?? source.transform.position;
            root.transform.rotation = position.HasValue ? rotation : source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in clones)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyComponent((Component)pair.Key, (Component)pair.Value, clones);
                }
            }
            if (root.m_ActiveSelf)
            {
                GameObject.Activate(root);
            }
            return clones[original];
        }

        private static GameObject CloneTree(GameObject source, GameObject parent, Dictionary<Object, Object> clones)
        {
            GameObject clone = new GameObject(source.m_Name);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.layer = source.layer;
            clone.tag = source.tag;
            clones[source] = clone;
            clones[source.transform] = clone.transform;
            clone.transform.CopyLocal(source.transform, parent is null ? null : parent.transform);
            foreach (Component component in source.m_Components)
            {
                if (!(component is Transform))
                {
                    Component copy = Construct(component.GetType());
                    clone.Attach(copy);
                    clones[component] = copy;
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CloneTree(child.m_GameObject, clone, clones);
            }
            return clone;
        }

        /// <summary>
        /// Copies what Unity serializes, down to the engine base classes: the public and [SerializeField] fields of
        /// game scripts (their other fields keep what the clone's constructor made), every field of engine
        /// components. Unity refs inside the cloned tree point at their clones; arrays, lists and [Serializable]
        /// values are copied deeply; values Unity does not serialize (delegates, dictionaries, other plain class
        /// instances) are left as the clone's constructor made them.
        /// </summary>
        private static void CopyComponent(Component source, Component target, Dictionary<Object, Object> clones)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                CopyFields(type, source, target, clones, false);
            }
            if (source is Behaviour)
            {
                ((Behaviour)target).m_Enabled = ((Behaviour)source).m_Enabled;
            }
        }

        private static void CopyFields(Type type, object source, object target, Dictionary<Object, Object> clones, bool nested)
        {
            bool allFields = nested || type.Assembly == typeof(Object).Assembly;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!allFields && !IsSerialized(field))
                {
                    continue;
                }
                object value = field.GetValue(source);
                object copy;
                if (TryCopyValue(value, clones, out copy))
                {
                    field.SetValue(target, copy);
                }
                else if (nested)
                {
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// As the engine's serializer does for a script added at run time: a serialized string, array, list or
        /// [Serializable] class field left null by the script starts empty.
        /// </summary>
        internal static void InitSerializedFields(Component component)
        {
            for (Type type = component.GetType(); type.Assembly != typeof(Object).Assembly; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type fieldType = field.FieldType;
                    if (!IsSerialized(field) || field.GetValue(component) != null || typeof(Object).IsAssignableFrom(fieldType))
                    {
                        continue;
                    }
                    if (fieldType == typeof(string))
                    {
                        field.SetValue(component, string.Empty);
                    }
                    else if (fieldType.IsArray)
                    {
                        field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                    }
                    else if ((fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                        || (Attribute.IsDefined(fieldType, typeof(SerializableAttribute), false) && !fieldType.IsAbstract
                            && !typeof(Delegate).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null
                            && (fieldType.Namespace == null || !fieldType.Namespace.StartsWith("System"))))
                    {
                        field.SetValue(component, Activator.CreateInstance(fieldType));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
        }

        private static bool TryCopyValue(object value, Dictionary<Object, Object> clones, out object copy)
        {
            copy = value;
            if (value == null || value is string)
            {
                return true;
            }
            Object unityObject = value as Object;
            if (unityObject is object)
            {
                Object clone;
                copy = clones.TryGetValue(unityObject, out clone) ? clone : unityObject;
                return true;
            }
            Type type = value.GetType();
            bool serializable = Attribute.IsDefined(type, typeof(SerializableAttribute), false) && !(value is Delegate)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"));
            if (type.IsValueType)
            {
                if (serializable)
                {
                    // This stub follows nested [Serializable] values to any depth, while Unity's
                    // serializer stops at ten levels of nesting.
                    CopyFields(type, value, value, clones, true);
                }
                return true;
            }
            Array array = value as Array;
            if (array is object && array.Rank == 1)
            {
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    arrayCopy.SetValue(TryCopyValue(array.GetValue(i), clones, out item) ? item : array.GetValue(i), i);
                }
                copy = arrayCopy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                foreach (object entry in (IList)value)
                {
                    object item;
                    listCopy.Add(TryCopyValue(entry, clones, out item) ? item : entry);
                }
                copy = listCopy;
                return true;
            }
            if (serializable)
            {
                copy = RuntimeHelpers.GetUninitializedObject(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    CopyFields(t, value, copy, clones, true);
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// The body is empty here, while Unity's ScriptableObject also offers CreateInstance, which
    /// this stub lacks.
    /// </summary>
    public class ScriptableObject : Object
    {
    }
}
