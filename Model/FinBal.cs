/*
 * Stores one row of per-code figures: code strings, two decimal members and a set of double
 * amounts, all freely settable and none derived from the others.
 */
namespace Model
{
    /// <summary>FinBal: the values the BLL sets and reads on it.</summary>
    public class FinBal
    {
        public string cl_code { get; set; }
        /// <summary>
        /// tds_collected_tran_fine and debconsi are decimal while the amounts from NNETFIGURE down
        /// are double; arithmetic that mixes them needs an explicit cast, since C# has no implicit
        /// conversion between decimal and double.
        /// </summary>
        public decimal tds_collected_tran_fine { get; set; }
        public decimal debconsi { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public double NNETFIGURE { get; set; }
        public double NCRAMOUNT { get; set; }
        public double NBSEAMOUNT { get; set; }
        public double NBSEFAMOUNT { get; set; }
        public double NNSEAMOUNT { get; set; }
        public double NNSEFOAMOUNT { get; set; }
        public double NNSECURAMOUNT { get; set; }
        public double NMCXCAPAMOUNT { get; set; }
        public double NMCXCURAMOUNT { get; set; }
        public double NBSECURAMOUNT { get; set; }
        public double NOTHERAMOUNT { get; set; }
    }
}
