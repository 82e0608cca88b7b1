namespace BLL
{
    public partial class Compressor
    {
        /// <summary>
        /// The cipher texts the offline order entry reads its option names from are hidden strings:
        /// their text is not in the source, so, like the other hidden strings (Anamat.Crypto), this
        /// returns the empty string and decodes nothing.
        /// </summary>
        public static string Decrypt(string cipher)
        {
            return "";
        }
    }
}
