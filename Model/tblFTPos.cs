/*
 * Holds a scrip code, a scrip name and a description as three strings.
 */
namespace Model
{
    public class tblFTPos
    {
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cDescription { get; set; }
    }
}
