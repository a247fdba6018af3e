using System;
using UnityEngine;

/// <summary>
/// Attribute that carries an enum type for a property drawer to read; it also marks the int
/// methods that scene events call with an enum value (e.g. RegulationView.Show(int)).
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
public class EnumActionAttribute : PropertyAttribute
{
    public Type enumType;

    public EnumActionAttribute(Type enumType)
    {
        this.enumType = enumType ;
    }
}
