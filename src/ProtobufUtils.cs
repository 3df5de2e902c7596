/*
 * Provides extension methods that round-trip an object through protobuf-net, serializing it into a
 * byte array through a MemoryStream and deserializing such an array back into T.
 */
using System.IO;
using ProtoBuf;

namespace CommonUtils
{
    public static class ProtobufUtils
    {
        public static byte[] ProtobufSerialize<T>(this T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        public static T ProtobufDeserialize<T>(this byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return Serializer.Deserialize<T>(ms);
            }
        }
    }
}
