/*
 * Three strings for a login ID, a user name and a branch ID.
 */
namespace Model
{
    public class NowDelearInfoSC
    {
        public string CLOGINID { get; set; }
        public string CUSERNAME { get; set; }
        public string CBRANCHID { get; set; }
    }
}
