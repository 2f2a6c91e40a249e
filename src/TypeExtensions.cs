/*
 * Tells whether a type equals a base type or derives from it.
 */
using System;

public static class TypeExtensions
{
    public static bool IsSameOrSubclass(this Type type, Type baseType)
    {
        return type == baseType || type.IsSubclassOf(baseType);
    }
}
