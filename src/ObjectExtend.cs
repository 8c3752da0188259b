/*
 * Adds ToType, a direct cast that throws when the object doesn't fit T.
 */
using UnityEngine;

public static class ObjectExtend
{
    public static T ToType<T>(this object obj)//扩展方法
    {
        return (T)obj;
    }
}
