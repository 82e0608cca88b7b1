/*
 * Holds one voucher line with its client details as public auto-properties. Voucher data comes
 * first (number, dates, bank, debit, credit), then code and name pairs such as Cregioncode and
 * Cregionname. Every member is a plain get and set with no checks.
 */
using System;

namespace Model
{
    public class CashBankCheckerMakerSC
    {
        public string CVOUCHERNO { get; set; }
        /// <summary>
        /// DVOUCHERDATE and DMODIFIEDDATE are non-nullable DateTime values, so an unset one reads
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DVOUCHERDATE { get; set; }
        public string BANKCODE { get; set; }
        public string BANKNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string EXCHANGE { get; set; }
        public string BRANCHCODE { get; set; }
        public string CCRDR { get; set; }
        /// <summary>
        /// NDEBIT and NCREDIT are separate doubles and both may be non-zero; nothing here ties
        /// either one to CCRDR.
        /// </summary>
        public double NDEBIT { get; set; }
        public double NCREDIT { get; set; }
        /// <summary>
        /// NORDER and NPRODUCTCODE are long while NCASHBANKTYPE is int; all of them read 0 when
        /// unset.
        /// </summary>
        public long NORDER { get; set; }
        public string CCHEQUENUMBER { get; set; }
        public string CPREVIOUSYEAR { get; set; }
        public string CRECPAY { get; set; }
        /// <summary>
        /// CBANKCODE is a separate property from BANKCODE above, and each is set on its own.
        /// </summary>
        public string CBANKCODE { get; set; }
        public string CACNUMBER { get; set; }
        public string CMODIFIEDBY { get; set; }
        public DateTime DMODIFIEDDATE { get; set; }
        public string DESCRIPT1 { get; set; }
        public string DESCRIPT2 { get; set; }
        public string DESCRIPT3 { get; set; }
        public string DESCRIPT4 { get; set; }
        public long NPRODUCTCODE { get; set; }
        public int NCASHBANKTYPE { get; set; }
        /// <summary>
        /// From here the fields are mostly text code and name pairs, such as Cregioncode with
        /// Cregionname; nothing here keeps a name in step with its code.
        /// </summary>
        public string Cregioncode { get; set; }
        public string Czonalcode { get; set; }
        public string Cregionname { get; set; }
        public string Czonalname { get; set; }
        public string Cbranchname { get; set; }
        public string Cfamilyname { get; set; }
        public string Csubfamilyname { get; set; }
        public string Cteamleadername { get; set; }
        public string Cintroducername { get; set; }
        public string Crelationshipname { get; set; }
        public string Cdealername { get; set; }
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
        public string Cfamilycode { get; set; }
        public string Csubcode { get; set; }
        public string Cterminalcode { get; set; }
        public string Csubfamily { get; set; }
        public string Cdealercode { get; set; }
        public string Cteamleader { get; set; }
        public string Cintroducercode { get; set; }
        public string Crelationshipcode { get; set; }
    }
}
