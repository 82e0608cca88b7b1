/*
 * Holds a flat record in two groups: upper-case members with typed numbers, and mixed-case members
 * that are all strings, including dates and balances. Nothing converts between the groups or
 * validates either one, so each member is read and written on its own.
 */
namespace Model
{
    /// <summary>modreversalfile: the values the BLL sets and reads on it.</summary>
    public class modreversalfile
    {
        public string CCLIENTCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CTMCODE { get; set; }
        public string CSETTLEMENTTYPE { get; set; }
        /// <summary>
        /// A long, so it reads 0 when unset and holds no fraction.
        /// </summary>
        public long NSETTLEMENTNO { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public string CISINCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        /// <summary>
        /// Three separate doubles; the class never derives one of them from the others, so each
        /// must be set explicitly.
        /// </summary>
        public double NQUANTITY { get; set; }
        public double NREVERSEQTY { get; set; }
        public double NBALQTY { get; set; }
        /// <summary>
        /// Text despite the N prefix shared with numeric members, so leading zeros in a stored
        /// value are kept and an unset value reads null.
        /// </summary>
        public string NTARGETACNO { get; set; }
        public string NDEPOSITORY { get; set; }
        public string Broker { get; set; }
        /// <summary>
        /// From here down every member is a string, so values such as TradeDate, PayInDate and
        /// ClosingBalance are stored as given and need parsing before any date comparison or
        /// arithmetic.
        /// </summary>
        public string TradeDate { get; set; }
        public string BeneID { get; set; }
        public string BeneficiaryName { get; set; }
        public string BeneficiaryStatus { get; set; }
        public string Symbol { get; set; }
        public string Series { get; set; }
        public string ISIN { get; set; }
        public string BookType { get; set; }
        public string BookTypeDescription { get; set; }
        public string ExchangeCode { get; set; }
        public string Settlement { get; set; }
        public string Memberidnumber { get; set; }
        public string PayInDate { get; set; }
        public string ClosingBalance { get; set; }
        public string DRCRFlag { get; set; }
        public string PurchasedPosition { get; set; }
        public string SoldPosition { get; set; }
        public string Remarks { get; set; }
        public string BeneExchangecode { get; set; }
        public string BeneficiaryID { get; set; }
        public string BankCode { get; set; }
        public string StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public string NSClosingBalance { get; set; }
        public string Closingbalanceflag { get; set; }
        public string NSPCNSD { get; set; }
        public string NSSCNPD { get; set; }
        public string Client1 { get; set; }
        public string Client2 { get; set; }
        public string Pan { get; set; }
        public string ActivationDate { get; set; }
        public string DeactivationDate { get; set; }
        public string DPAccnotrading { get; set; }
        public string AccountType { get; set; }
        public string Ledgerbalance { get; set; }
        public string Curbalflag { get; set; }
        public string GrosspurchasedPosition { get; set; }
        public string Grosssoldposition { get; set; }
        public string PosPendingTransactions { get; set; }
        public string FORDER { get; set; }
    }
}
