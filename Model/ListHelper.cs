using System.IO;
using System.Xml.Serialization;

namespace Model
{
    /// <summary>Copies of objects handed to background work, so that the copy outlives the caller's object.</summary>
    public static class ListHelper
    {
        /// <summary>A deep copy of the object, made by writing its public members out and reading them back.</summary>
        public static T copyListObject<T>(T toObject)
        {
            if (toObject == null) return toObject;
            XmlSerializer loSerializer = new XmlSerializer(typeof(T));
            using (MemoryStream loStream = new MemoryStream())
            {
                loSerializer.Serialize(loStream, toObject);
                loStream.Position = 0;
                return (T)loSerializer.Deserialize(loStream);
            }
        }
    }
}
