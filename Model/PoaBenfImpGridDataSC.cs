/*
 * A plain grid row of client, DP and scrip codes with two double quantities. CIMPFLAG and CREASON
 * are free text that nothing here limits to particular values, and all strings start null.
 */
namespace Model
{
    public class PoaBenfImpGridDataSC
    {
        public string CCLICODE { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public double NQUANTITY { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CISINCODE { get; set; }
        public string CIMPFLAG { get; set; }
        public int nProductcode { get; set; }
        public double NPLEDGEQTY { get; set; }
        public string CCLINAME { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CREASON { get; set; }
    }
}
