/*
 * Converts between protobuf-net messages and byte arrays. Both static methods return null for null
 * or empty input and on any exception; the exception is logged with Debug.LogError, not rethrown.
 */
using ProtoBuf;
using System;
using System.IO;
using UnityEngine;

namespace VelteLix
{
    public class ProtoBufUtil
    {
        public ProtoBufUtil()
        {
        }

        public static object toObject(byte[] msg, Type type)
        {
            try
            {
                if (msg == null || msg.Length == 0 || type == null)
                {
                    return null;
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(msg, 0, msg.Length);
                    // Rewinds after writing so the deserializer reads from the first byte;
                    // otherwise the stream would sit at its end.
                    stream.Position = 0;
                    return ProtoBuf.Serializer.NonGeneric.Deserialize(type, stream);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + " type:" + type.ToString() + " " + e.StackTrace);
            }
            return null;
        }

        public static Byte[] toBytes(object obj)
        {
            try
            {
                if (obj == null)
                {
                    return null;
                }

                using (MemoryStream stream = new MemoryStream())
                {
                    ProtoBuf.Serializer.Serialize(stream, obj);
                    Byte[] ByteData = new byte[stream.Length];
                    // Serialize leaves the position at the end, so the stream is rewound before
                    // its whole content is copied into an array sized to its length.
                    stream.Position = 0;
                    stream.Read(ByteData, 0, ByteData.Length);
                    return ByteData;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + " " + e.StackTrace);
            }
            return null;
        }
    }
}
