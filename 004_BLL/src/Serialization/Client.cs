namespace Serialization
{
    /// <summary>
    /// The screens' side of Server: writes the bytes a screen reads back (the settings returned to
    /// it) and reads the bytes it hands in, in the same typed binary XML form as Server.
    /// </summary>
    public static class Client
    {
        public static byte[] Serialize<T>(T mData)
        {
            return Server.Serialize(mData);
        }

        public static object Deserialize(byte[] mData)
        {
            return Server.Deserialize(mData);
        }

        public static object Deserialize(System.IO.Stream vStream)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                vStream.CopyTo(ms);
                return Server.Deserialize(ms.ToArray());
            }
        }
    }
}
