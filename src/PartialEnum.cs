/*
 * Provides string-keyed enumeration types whose members are public properties of a subclass T,
 * with one shared instance per id. GetValue caches instances in a per-T dictionary and sets the
 * protected Id through reflection, so Parse and GetValues return the same object for the same
 * string.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

public abstract class PartialEnumBase
{
    protected abstract string Id { get; set; }
}

public class PartialEnum<T> : PartialEnumBase
    where T : PartialEnumBase, new()
{
    /// <summary>
    /// Static fields of a generic class are separate for each T, so every enumeration type keeps
    /// its own cache.
    /// </summary>
    static readonly Dictionary<string,T> Values = new Dictionary<string,T>();

    public PartialEnum()
    {
    }

    public PartialEnum(string id)
    {
        Id = id;
    }

    protected override string Id { get; set; }

    public override string ToString()
    {
        return Id;
    }

    protected static T GetValue(string id)
    {
        T value;
        if(!Values.TryGetValue(id,out value))
        {
            value = new T();
            // Id is protected, so it is found only with NonPublic; new T() is why T needs a public
            // parameterless constructor.
            typeof(T).InvokeMember("Id",BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.SetProperty,null,value,new object[]{ id });
            Values.Add(id,value);
        }
        return value;
    }

    /// <summary>
    /// Matches only public static properties typed as T, and compares the property name, not Id.
    /// </summary>
    public static bool IsDefined(string name)
    {
        Type type = typeof(T);
        PropertyInfo[] properties = type.GetProperties(BindingFlags.Static|BindingFlags.Public);
        for(int i=0;i<properties.Length;i++)
        {
            if(properties[i].PropertyType==type)
            {
                UnityEngine.Debug.Log(properties[i].Name);
                if(properties[i].Name==name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static T Parse(string id)
    {
        return GetValue(id);
    }

    public static string[] GetNames()
    {
        var properties = typeof(T).GetProperties();
        string[] result = new string[properties.Length];
        for(int i=0;i<properties.Length;i++)
        {
            result[i] = properties[i].Name;
        }
        return result;
    }

    public static T[] GetValues()
    {
        // Uses each public property's name as the id, so a value's ToString equals its property
        // name.
        var properties = typeof(T).GetProperties();
        T[] result = new T[properties.Length];
        for(int i=0;i<properties.Length;i++)
        {
            result[i] = GetValue(properties[i].Name);
        }
        return result;
    }
}
