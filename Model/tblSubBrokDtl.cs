/*
 * A plain record of CEXCHCODE, CBOOKTYPE, cGroupcode, CSUBBROKERCODE and similar string keys, with
 * a set of double amounts and fees, read and written with no logic of its own.
 */
namespace Model
{
    /// <summary>tblSubBrokDtl: the values the BLL sets and reads on it.</summary>
    public class tblSubBrokDtl
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string cGroupcode { get; set; }
        public double NSETTLEMENT { get; set; }
        public string CSUBBROKERCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public double NBROKERAGE { get; set; }
        public double NNORMALBROKERAGE { get; set; }
        public double NDELIVERYBROKERAGE { get; set; }
        public double NFUTURESBROKERAGE { get; set; }
        public double NOPTIONSBROKERAGE { get; set; }
        public double NSUBROKERAGE { get; set; }
        /// <summary>
        /// NENTRYTYPE and NLEVEL are ints, unlike the other numeric fields, and like them they
        /// default to 0 when not set.
        /// </summary>
        public int NENTRYTYPE { get; set; }
        public int NLEVEL { get; set; }
        public double NPRESERVZALRIFENAGE { get; set; }
        public double nProcessfees { get; set; }
        public double nShareProcessfees { get; set; }
        public double NOTHERPRESERVE { get; set; }
        public double nPassonNrmlInterest { get; set; }
        public double nInterestfees { get; set; }
        public double nMtfInterestfees { get; set; }
        public double nPassonMtfInterest { get; set; }
    }
}
