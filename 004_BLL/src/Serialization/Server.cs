using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace Serialization
{
    /// <summary>
    /// Turns the objects the BLL hands to the screens (lists of Model rows, tables, byte blocks)
    /// into bytes and back. The bytes carry the object's type name, then the type names of a list's
    /// items (the known types a list of objects needs to be read back), so Deserialize needs no
    /// type from its caller; the object itself is written by the data contract serializer in its
    /// binary XML form.
    /// </summary>
    public static class Server
    {
        public static byte[] Serialize<T>(T mData)
        {
            if (mData == null)
                return null;
            Type vType = mData.GetType();
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                bw.Write(vType.AssemblyQualifiedName);
                List<Type> vItemTypes = mData is IList && !(mData is Array)
                    ? ((IList)mData).Cast<object>().Where(o => o != null).Select(o => o.GetType()).Distinct().ToList()
                    : new List<Type>();
                bw.Write(vItemTypes.Count);
                foreach (Type vItemType in vItemTypes)
                    bw.Write(vItemType.AssemblyQualifiedName);
                bw.Flush();
                using (XmlDictionaryWriter xw = XmlDictionaryWriter.CreateBinaryWriter(ms, null, null, false))
                {
                    new DataContractSerializer(vType, vItemTypes).WriteObject(xw, mData);
                }
                return ms.ToArray();
            }
        }

        public static object Deserialize(byte[] mData)
        {
            if (mData == null)
                return null;
            using (MemoryStream ms = new MemoryStream(mData))
            {
                BinaryReader br = new BinaryReader(ms);
                Type vType = Type.GetType(br.ReadString(), true);
                Type[] vItemTypes = new Type[br.ReadInt32()];
                for (int i = 0; i < vItemTypes.Length; i++)
                    vItemTypes[i] = Type.GetType(br.ReadString(), true);
                using (XmlDictionaryReader xr = XmlDictionaryReader.CreateBinaryReader(ms, XmlDictionaryReaderQuotas.Max))
                {
                    return new DataContractSerializer(vType, vItemTypes).ReadObject(xr);
                }
            }
        }
    }

    /// <summary>
    /// Writes an object of a known type T to a stream and reads it back (Compressor's option "1").
    /// </summary>
    public static class ServerSerialisation
    {
        public static void Serialize<T>(Stream vStream, T mData)
        {
            using (XmlDictionaryWriter xw = XmlDictionaryWriter.CreateBinaryWriter(vStream, null, null, false))
            {
                new DataContractSerializer(typeof(T)).WriteObject(xw, mData);
            }
        }

        public static T DeSerialize<T>(Stream vStream)
        {
            using (XmlDictionaryReader xr = XmlDictionaryReader.CreateBinaryReader(vStream, XmlDictionaryReaderQuotas.Max))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(xr);
            }
        }
    }
}
