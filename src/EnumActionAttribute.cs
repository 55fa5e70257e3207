/*
 * Field-only inspector attribute that carries the enum Type passed to its constructor.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field)]
public class EnumActionAttribute : PropertyAttribute
{
    public Type enumType;

    public EnumActionAttribute(Type enumType)
    {
        this.enumType = enumType;
    }
}
