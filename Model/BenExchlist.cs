/*
 * Describes one exchange entry with its book type, file names, DP code and id, and product code.
 */
namespace Model
{
    public class BenExchlist
    {
        public string Code { get; set; }
        public string Booktypecode { get; set; }
        public string cFilename { get; set; }
        public string cSourcefile { get; set; }
        public string cMainfilename { get; set; }
        public string CBENDPID { get; set; }
        public string CBENDPCODE { get; set; }
        /// <summary>
        /// This is an int that defaults to 0.
        /// </summary>
        public int nProductcode { get; set; }
    }
}
