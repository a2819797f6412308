/*
 * Static helpers for a Unity project that clamp an integer, test and sample lists, and deep-copy
 * values by serializing them into a memory stream and reading them back. The list sampler relies
 * on the shared null-or-empty check, and both copy methods reject non-serializable types before
 * they look at null.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class Tools
{
    /// <summary>
    /// Clamps into [min, max]: with value 12, min 0 and max 10 the result is 10. If min exceeds
    /// max, min wins because it is tested first.
    /// </summary>
    static public int GameMinMax(int value, int min, int max)
    {
        if(value < min)
        {
            return min;
        }
        else if (value > max)
        {
            return max;
        }
        else
        {
            return value;
        }
    }

    static public bool IsListNullOrEmpty<T>(List<T> list)
    {
        return (list == null) || (0 == list.Count);
    }

    /// <summary>
    /// Returns default(T) for a null or empty list instead of throwing.
    /// </summary>
    public static T RandomListItem<T>(List<T> list)
    {
        if (IsListNullOrEmpty(list))
            return default(T);

        // Unity's integer Random.Range excludes the upper bound, so the index runs from 0 to
        // Count-1.
        int indexRandom = UnityEngine.Random.Range(0, list.Count);
        return list[indexRandom];
    }

    public static List<T> Clone<T>(List<T> source)
    {
        // This checks the element type, not the list, and it throws even when source is null.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }

        // Don't serialize a null object, simply return the default for that object
        if (System.Object.ReferenceEquals(source, null))
        {
            return null;
        }

        using (Stream stream = new MemoryStream())
        {
            System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, source);
            // Rewinds the stream so deserialization reads from the start of what was just written.
            stream.Seek(0, SeekOrigin.Begin);
            return formatter.Deserialize(stream) as List<T>;
        }
    }

    /// <summary>
    /// A List&lt;T&gt; argument binds to the list overload above, which is more specific than this
    /// one.
    /// </summary>
    static public T Clone<T>(T source)
    {
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException("The type must be serializable.", "source");
        }

        // Don't serialize a null object, simply return the default for that object
        if (System.Object.ReferenceEquals(source, null))
        {
            return default(T);
        }

        using (Stream stream = new MemoryStream())
        {
            System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, source);
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }

    static public void Log(object msg)
    {
    }

    static public void LogWarning(object msg)
    {
    }

    static public void LogError(object msg)
    {
    }

    static public void Log(object msg, UnityEngine.Object context)
    {
    }

    static public void LogWarning(object msg, UnityEngine.Object context)
    {
    }

    static public void LogError(object msg, UnityEngine.Object context)
    {
    }
}
