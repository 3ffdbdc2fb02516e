/*
 * Supplies a BinaryFormatter that handles Unity's Vector2, Vector3, Quaternion, Color and Color32
 * by pairing each with a surrogate that writes and reads the fields by name. MakeBinaryFormatter
 * registers the surrogates. GetBinaryFormatter builds one on first use and hands back that same
 * instance afterward, and every Serialize and Deserialize helper goes through it. The BinaryWriter
 * and BinaryReader overloads differ from the Stream ones only in using the underlying BaseStream.
 */
namespace Zensator
{
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Writes x and y as named float entries; SetObjectData reads the same names back, so renaming
    /// one side breaks existing data.
    /// </summary>
    internal sealed class Vector2SerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Vector2 object.
        public void GetObjectData(System.Object obj, SerializationInfo info, StreamingContext context)
        {
            Vector2 v2 = (Vector2)obj;
            info.AddValue("x", v2.x);
            info.AddValue("y", v2.y);
        }

        // Method called to deserialize a Vector2 object.
        public System.Object SetObjectData(System.Object obj, SerializationInfo info,
           StreamingContext context, ISurrogateSelector selector)
        {

            // obj arrives boxed and unboxing makes a copy. The filled copy must be boxed again and
            // returned, because the formatter uses the returned object, not the one passed in.
            Vector2 v2 = (Vector2)obj;
            v2.x = (float)info.GetValue("x", typeof(float));
            v2.y = (float)info.GetValue("y", typeof(float));

            obj = v2;

            return obj;
        }
    }


    /// <summary>
    /// Same pattern as the Vector2 surrogate with a third entry, z.
    /// </summary>
    internal sealed class Vector3SerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Vector3 object.
        public void GetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context)
        {

            Vector3 v3 = (Vector3)obj;
            info.AddValue("x", v3.x);
            info.AddValue("y", v3.y);
            info.AddValue("z", v3.z);
        }

        // Method called to deserialize a Vector3 object.
        public System.Object SetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context,
           ISurrogateSelector selector)
        {

            Vector3 v3 = (Vector3)obj;
            v3.x = (float)info.GetValue("x", typeof(float));
            v3.y = (float)info.GetValue("y", typeof(float));
            v3.z = (float)info.GetValue("z", typeof(float));
            obj = v3;

            return obj;
        }
    }

    /// <summary>
    /// All four components, including w, are stored as written; nothing normalizes the quaternion
    /// on read.
    /// </summary>
    internal sealed class QuaternionSerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Quaternion object.
        public void GetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context)
        {

            Quaternion qt = (Quaternion)obj;
            info.AddValue("x", qt.x);
            info.AddValue("y", qt.y);
            info.AddValue("z", qt.z);
            info.AddValue("w", qt.w);
        }

        // Method called to deserialize a Quaternion object.
        public System.Object SetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context,
           ISurrogateSelector selector)
        {

            Quaternion qt = (Quaternion)obj;
            qt.x = (float)info.GetValue("x", typeof(float));
            qt.y = (float)info.GetValue("y", typeof(float));
            qt.z = (float)info.GetValue("z", typeof(float));
            qt.w = (float)info.GetValue("w", typeof(float));
            obj = qt;

            return obj;
        }
    }


    /// <summary>
    /// Stores the float channels under r, g, b and a.
    /// </summary>
    internal sealed class ColorSerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Color object.
        public void GetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context)
        {
            Color c = (Color)obj;
            info.AddValue("r", c.r);
            info.AddValue("g", c.g);
            info.AddValue("b", c.b);
            info.AddValue("a", c.a);
        }

        // Method called to deserialize a Color object.
        public System.Object SetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {

            Color c = (Color)obj;
            c.r = (float)info.GetValue("r", typeof(float));
            c.g = (float)info.GetValue("g", typeof(float));
            c.b = (float)info.GetValue("b", typeof(float));
            c.a = (float)info.GetValue("a", typeof(float));

            obj = c;

            return obj;
        }
    }

    /// <summary>
    /// Uses the same names as Color but stores bytes, so a Color32 entry keeps its 0 to 255 channel
    /// values exactly.
    /// </summary>
    internal sealed class Color32SerializationSurrogate : ISerializationSurrogate
    {
        // Method called to serialize a Color32 object.
        public void GetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context)
        {
            Color32 c = (Color32)obj;
            info.AddValue("r", c.r);
            info.AddValue("g", c.g);
            info.AddValue("b", c.b);
            info.AddValue("a", c.a);
        }

        // Method called to deserialize a Color32 object.
        public System.Object SetObjectData(System.Object obj,
           SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
        {

            Color32 c = (Color32)obj;
            // Reading with typeof(byte) matches the byte entries written by GetObjectData, so each
            // unbox to byte lines up with the stored type.
            c.r = (byte)info.GetValue("r", typeof(byte));
            c.g = (byte)info.GetValue("g", typeof(byte));
            c.b = (byte)info.GetValue("b", typeof(byte));
            c.a = (byte)info.GetValue("a", typeof(byte));

            obj = c;

            return obj;
        }
    }

    public static class JSerialization
    {
        /// <summary>
        /// Built on the first call to GetBinaryFormatter and then shared by every helper below.
        /// </summary>
        static BinaryFormatter s_binary_formatter;

        public static BinaryFormatter MakeBinaryFormatter()
        {
            // Create a new BinaryFormatter object and a new surrogate selector. 
            BinaryFormatter bf = new BinaryFormatter();
            SurrogateSelector surrogateSelect = new SurrogateSelector();

            // StreamingContextStates.All makes each surrogate apply in whatever context the
            // formatter runs.
            surrogateSelect.AddSurrogate(typeof(Vector2),
               new StreamingContext(StreamingContextStates.All),
               new Vector2SerializationSurrogate());
            surrogateSelect.AddSurrogate(typeof(Vector3),
               new StreamingContext(StreamingContextStates.All),
               new Vector3SerializationSurrogate());
            surrogateSelect.AddSurrogate(typeof(Quaternion),
               new StreamingContext(StreamingContextStates.All),
               new QuaternionSerializationSurrogate());
            surrogateSelect.AddSurrogate(typeof(Color),
               new StreamingContext(StreamingContextStates.All),
               new ColorSerializationSurrogate());
            surrogateSelect.AddSurrogate(typeof(Color32),
               new StreamingContext(StreamingContextStates.All),
               new Color32SerializationSurrogate());

            // Assign the surrogate selector to the BinaryFormatter. 	
            bf.SurrogateSelector = surrogateSelect;

            return bf;

        }

        public static BinaryFormatter GetBinaryFormatter()
        {
            // The first call pays for building the selector; later calls return the cached
            // formatter.
            if (s_binary_formatter == null)
                s_binary_formatter = MakeBinaryFormatter();

            return s_binary_formatter;
        }

        public static void Serialize(Stream serializationStream, object graph)
        {
            GetBinaryFormatter().Serialize(serializationStream, graph);
        }

        public static void Serialize(BinaryWriter writer, object graph)
        {
            // Writes directly to the writer's BaseStream, not through the writer itself.
            GetBinaryFormatter().Serialize(writer.BaseStream, graph);
        }

        public static object Deserialize(Stream serializationStream)
        {
            return GetBinaryFormatter().Deserialize(serializationStream);
        }

        public static object Deserialize(BinaryReader reader)
        {
            return GetBinaryFormatter().Deserialize(reader.BaseStream);
        }

        public static T Deserialize<T>(Stream serializationStream)
        {
            // A plain cast from object: a graph of another type throws InvalidCastException, and a
            // null result throws when T is a value type.
            return (T)Deserialize(serializationStream);
        }

        public static T Deserialize<T>(BinaryReader reader)
        {
            return (T)Deserialize(reader);
        }
    }
}
