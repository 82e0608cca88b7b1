/*
 * Holds a search code, scrip id and scrip name as strings, plus a double NHAIRCUT.
 */
namespace Model
{
    public class ModExchActSC
    {
        public string CSEARCHCODE { get; set; }
        public double NHAIRCUT { get; set; }
        public string CSCRIPID { get; set; }
        public string CSCRIPNAME { get; set; }
    }
}
