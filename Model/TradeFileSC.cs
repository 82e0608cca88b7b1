/*
 * Holds one trade-style record as settable properties with no logic. Two sets of members sit side
 * by side: the C- and N-prefixed ones from CTRADENO to CTRADESELLCS, and the mixed-case ones from
 * RecordNo to OrgInstruNo, which are all strings. Nothing in the class maps one set onto the
 * other.
 */
namespace Model
{
    /// <summary>TradeFileSC: the values the BLL sets and reads on it.</summary>
    public class TradeFileSC
    {
        public string CTRADENO { get; set; }
        /// <summary>
        /// The date and the time are kept as text, so no format is enforced. Sorting them as
        /// strings matches time order only if every value uses the same fixed-width layout.
        /// </summary>
        public string CTRADEDATE { get; set; }
        public string CTRADETIME { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CSECCODE { get; set; }
        public string CSECTP { get; set; }
        public string CBUYTMCODE { get; set; }
        public string CBUYDEALER { get; set; }
        public string CSELLTMCODE { get; set; }
        public string CSELLDEALER { get; set; }
        /// <summary>
        /// This is a double, so multiplying it by NTRADEQUANTITY promotes the int and gives a
        /// double, e.g. 10.5 times 100 gives 1050.0. Exact decimal results are not guaranteed for
        /// fractions.
        /// </summary>
        public double NTRADEPRICE { get; set; }
        /// <summary>
        /// An int holds at most 2,147,483,647, and it reads 0 when never set.
        /// </summary>
        public int NTRADEQUANTITY { get; set; }
        public string CBUYORDERNO { get; set; }
        public string CSELLORDERNO { get; set; }
        public string CBUYCUSTODIAN { get; set; }
        public string CSELLCUSTODIAN { get; set; }
        public string CBUYCUSCODE { get; set; }
        public string CSELLCUSCODE { get; set; }
        public string CBUYCLIENTACCOUNT { get; set; }
        public string CSELLCLIENTACCOUNT { get; set; }
        public string CISINCODE { get; set; }
        public string CMARKETFLAG { get; set; }
        public string CNDFLAG { get; set; }
        public string CSELLCFFLAG { get; set; }
        public int NTRADEAUCTIONNO { get; set; }
        public int NTRADEAUCTIONTYPE { get; set; }
        public int NTRADEBUYCNC { get; set; }
        public int NTRADESELLCNC { get; set; }
        public string CTRADEBOCP { get; set; }
        public string CTRADESELLCP { get; set; }
        public string CTRADEBOCS { get; set; }
        public string CTRADESELLCS { get; set; }
        public string RecordNo { get; set; }
        public string Particular { get; set; }
        public string ProcessDate { get; set; }
        public string AsofDate { get; set; }
        public string MarketType { get; set; }
        public string SettlementType { get; set; }
        public string Settlementno { get; set; }
        public string Client { get; set; }
        public string Sec_Name_NSDL_CDSL { get; set; }
        public string Sec_Code_NSDL_CDSL { get; set; }
        /// <summary>
        /// Quantity and Rate are strings, unlike NTRADEQUANTITY and NTRADEPRICE, so they must be
        /// parsed before any arithmetic.
        /// </summary>
        public string Quantity { get; set; }
        public string Rate { get; set; }
        public string Userid { get; set; }
        public string Action_Flag { get; set; }
        public string Isin { get; set; }
        public string phyas55 { get; set; }
        public string Remarks { get; set; }
        public string ManualBroker { get; set; }
        public string OrgInstruNo { get; set; }
    }
}
