namespace beneficiarytoclient
{
    public partial class bentoclient
    {
        /// <summary>
        /// Hidden strings: the texts the library decodes by number are not part of the source, so
        /// each holds no text and is returned as the empty string.
        /// </summary>
        private static string DecodeString(long tnNumber) { return ""; }
    }
}
