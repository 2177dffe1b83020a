using System;
using UnityEngine;

/// <summary>
/// Marks a string field as holding a value of the given TypeSafeEnum subclass, so the inspector
/// can offer that enum's values.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TypeSafeEnumAttribute : PropertyAttribute
{
    public TypeSafeEnumAttribute(Type enumType)
    {
    }
}
