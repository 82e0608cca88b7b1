/*
 * Holds four independent strings, CCLIENTCODE, CCLIENTNAME, CBRCODE and CTERMCODE, each null until
 * set.
 */
namespace Model
{
    public class tblClientFilter
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CTERMCODE { get; set; }
    }
}
