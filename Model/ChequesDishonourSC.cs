/*
 * Carries one record for cheque dishonour reporting. It covers the voucher and cheque, the
 * client's contact details, SMS settings, bounce counts and totals, ledger balance, hierarchy
 * codes and names, and margin and MTM values. All members are independent auto-properties with no
 * logic, so a query can fill only the columns it returns and the rest keep their defaults.
 */
using System;

namespace Model
{
    public class ChequesDishonourSC
    {
        public string CMOBILE { get; set; }
        /// <summary>
        /// CSENDSMS is a string, not a bool, so any text can be stored in it.
        /// </summary>
        public string CSENDSMS { get; set; }
        public string CSMSMESSAGE { get; set; }
        public DateTime DVOUCHERDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CTRANSACTIONTYPE { get; set; }
        public string CVOUCHERNUMBER { get; set; }
        /// <summary>
        /// Money values in this class are double, so sums and comparisons made on them carry
        /// floating-point rounding.
        /// </summary>
        public double NAMOUNT { get; set; }
        public string CHEQUE { get; set; }
        public string CBANKNAME { get; set; }
        public string CDEALERCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CFAX { get; set; }
        public string CINDICATOR { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CREALATIONSHIPCODE { get; set; }
        public string CSTDNO { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CTELEPHONE { get; set; }
        public string CTERMCODE { get; set; }
        public string CVOUCHERTYPE { get; set; }
        /// <summary>
        /// NISDNO is a long, so a number stored here keeps no leading zeros.
        /// </summary>
        public long NCASHBANKTYPE { get; set; }
        public long NISDNO { get; set; }
        public long NVALUE { get; set; }
        public int NTOTALTIMES { get; set; }
        public double NTOTALAMT { get; set; }
        /// <summary>
        /// DLASTBOUNCEDT cannot be null, so when it is not set it reads as DateTime.MinValue.
        /// </summary>
        public DateTime DLASTBOUNCEDT { get; set; }
        public double NLASTBOUNCEAMOUNT { get; set; }
        public double NLEDGERBALANCE { get; set; }
        /// <summary>
        /// The mixed-case fields from here on pair a code with a name for each level. They are
        /// plain strings, and nothing checks that a name matches its code.
        /// </summary>
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cdealername { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cnationalheadcode { get; set; }
        public string Cnationalheadname { get; set; }
        public string Cregionalheadcode { get; set; }
        public string Cregionalheadname { get; set; }
        public string Cregionalmanagercode { get; set; }
        public string Cregionalmanagername { get; set; }
        public string Careamanagercode { get; set; }
        public string Careamanagername { get; set; }
        public string Cbranchmanagercode { get; set; }
        public string Cbranchmanagername { get; set; }
        public string Cclusterheadcode { get; set; }
        public string Cclusterheadname { get; set; }
        public string Cteammanagercode { get; set; }
        public string Cteammanagername { get; set; }
        public string Cbranchname { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CEXCHCODE { get; set; }
        public double NVARMARGIN { get; set; }
        public double NTOTALVAR { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// C# names are case-sensitive, so CBRANCHNAME below and Cbranchname above are two distinct
        /// properties that can hold different values.
        /// </summary>
        public string CBRANCHCODE { get; set; }
        public string CROCODE { get; set; }
        public string CRONAME { get; set; }
        public string CZOCODE { get; set; }
        public string CZONAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public double NTOTALMTMVALUE { get; set; }
        public double NMTMVALUE { get; set; }
    }
}
