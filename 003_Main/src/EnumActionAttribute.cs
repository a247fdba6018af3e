using System;
using UnityEngine;

/// <summary>
/// Field-only attribute that carries an enum type for a property drawer to read.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class EnumActionAttribute : PropertyAttribute
{
    public Type enumType;

    public EnumActionAttribute(Type enumType)
    {
        this.enumType = enumType ;
    }
}
