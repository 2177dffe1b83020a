using System;
using System.Reflection;

/// <summary>
/// Base of string-valued enums: a subclass declares its values as public static readonly fields
/// of its own type, and each value is named by its field name (e.g. "IDLE_STATE"). Values convert
/// to their string implicitly, and ImplicitOperator maps a string back to its value.
/// </summary>
public class TypeSafeEnum
{
    private string m_Value = null;

    protected TypeSafeEnum()
    {
    }

    /// <summary>
    /// The name of the static field holding this value.
    /// </summary>
    public string Value
    {
        get
        {
            if (m_Value == null)
            {
                foreach (FieldInfo fieldInfo in GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (ReferenceEquals(fieldInfo.GetValue(null), this))
                    {
                        m_Value = fieldInfo.Name;
                        break;
                    }
                }
            }
            return m_Value;
        }
    }

    public override string ToString()
    {
        return Value;
    }

    public static implicit operator string(TypeSafeEnum value)
    {
        return ReferenceEquals(value, null) ? null : value.Value;
    }

    /// <summary>
    /// The value of any TypeSafeEnum subclass of this assembly whose field has that name; null for
    /// an unknown or null string.
    /// </summary>
    protected static TypeSafeEnum ImplicitOperator(string value)
    {
        if (value == null)
        {
            return null;
        }

        foreach (Type type in typeof(TypeSafeEnum).Assembly.GetTypes())
        {
            if (type.IsSubclassOf(typeof(TypeSafeEnum)))
            {
                FieldInfo field = type.GetField(value, BindingFlags.Public | BindingFlags.Static);
                if (field != null && field.FieldType == type)
                {
                    return field.GetValue(null) as TypeSafeEnum;
                }
            }
        }
        return null;
    }
}
