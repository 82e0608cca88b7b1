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
    }
}
