/*
 * Copies and compares objects: two reflection helpers work field by field over the fields
 * GetFields returns for T, while DeepCopy builds an independent copy through a binary
 * serialization round trip.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class DeepCopyHelper
{
    public static T ShallowCopy<T>( T target ) where T : new ()
    {
        object copy = new T();
        Type type = typeof(T);
        // Reference fields are copied as references, so copy and source share those objects.
        FieldInfo[] fieldInfoArray = type.GetFields( BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic );
        foreach (var fieldInfo in fieldInfoArray)
        {
            fieldInfo.SetValue(copy, fieldInfo.GetValue(target));
        }
        return (T)copy;
    }

    public static bool CheckObject<T>( T target1, T target2 ) where T : new ()
    {
        Type type = typeof(T);
        FieldInfo[] fieldInfoArray = type.GetFields( BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy );
        foreach( FieldInfo fieldInfo in fieldInfoArray )
        {
            object dat1 = fieldInfo.GetValue( target1 );
            object dat2 = fieldInfo.GetValue( target2 );
            
            // Returns at the first field that differs by object.Equals; reference fields match
            // only if their Equals says so.
            if( object.Equals( dat1, dat2 ) == false ){
                return false;
            }
        }
        return true;
    }

    public static T DeepCopy<T>( T target )
    {
        T result;
        BinaryFormatter b = new BinaryFormatter();
        MemoryStream mem = new MemoryStream();

        try
        {
            // Every object in the graph must be serializable or Serialize throws; the stream is
            // closed in finally either way.
            b.Serialize( mem, target );
            mem.Position = 0;
            result = (T)b.Deserialize( mem );
        }
        finally
        {
            mem.Close();
        }

        return result;
    }
}
