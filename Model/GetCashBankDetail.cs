/*
 * Holds one cash or bank entry for display and editing. It combines the voucher date, number,
 * cheque and descriptions with debit, credit and running amounts. It also carries hierarchy codes
 * and names for branch, family, dealer and managers, plus transfer, export, narration and
 * selection fields. Everything is a public auto-property, so no amount, date or code is derived
 * inside this class; callers must fill each value, including the names that match the codes.
 */
using System;

namespace Model
{
    /// <summary>GetCashBankDetail: the values the BLL sets and reads on it.</summary>
    public class GetCashBankDetail
    {
        /// <summary>
        /// CB_DATE (DateTime) and CBDATE (string) are separate. Setting one does not format or
        /// parse the other, and an unset CB_DATE reads DateTime.MinValue.
        /// </summary>
        public DateTime CB_DATE { get; set; }
        public string CBDATE { get; set; }
        public string CBNUMBER { get; set; }
        public string CHEQUE { get; set; }
        public string CACCEPTEDMODE { get; set; }
        public string CBOOWNCODE { get; set; }
        public string CBNAME { get; set; }
        public string CBDESC1 { get; set; }
        public string CBDESC2 { get; set; }
        /// <summary>
        /// CBDESC1 to CBDESC4 are independent of cNarration1 to cNarration4 further down.
        /// </summary>
        public string CBDESC3 { get; set; }
        public string CBDESC4 { get; set; }
        public string JVNUMCHK { get; set; }
        public string AUTOREVERSE { get; set; }
        public string BRANCHCODE { get; set; }
        public string EXCHANGE { get; set; }
        /// <summary>
        /// CREDIT, DEBIT, VDEBIT, VCREDIT and RUNNING are doubles. RUNNING is not recalculated from
        /// the others here, so it keeps whatever a caller stores.
        /// </summary>
        public double CREDIT { get; set; }
        public double DEBIT { get; set; }
        public double VDEBIT { get; set; }
        public double VCREDIT { get; set; }
        public double RUNNING { get; set; }
        /// <summary>
        /// BANKRECO is an int and reads 0 when unset.
        /// </summary>
        public int BANKRECO { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string DESCRIPT { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string CLASTMODIFIEDBY { get; set; }
        public string CENTRYCREATEDBY { get; set; }
        public int NCASHBANKTYPE { get; set; }
        /// <summary>
        /// Each code from here on has a matching name property, and nothing checks that a code and
        /// its name agree.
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
        /// <summary>
        /// The national, regional, area, branch, cluster and team manager code and name pairs are
        /// all plain strings and stay null until set.
        /// </summary>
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
        public string Cutrnumber { get; set; }
        public string CPURPOSE { get; set; }
        /// <summary>
        /// IsImage is a bool that defaults to false.
        /// </summary>
        public bool IsImage { get; set; }
        /// <summary>
        /// The CTRF bank fields are separate from BANKCODE and BANKNAME below.
        /// </summary>
        public string CTRFBANKACCOUNTNUMBER { get; set; }
        public string CTRFBANKCODE { get; set; }
        public string CTRFBANKNAME { get; set; }
        /// <summary>
        /// NBATCHNUMBER is a double, not an integer type.
        /// </summary>
        public double NBATCHNUMBER { get; set; }
        public string CEXPORTFILENAME { get; set; }
        public string CPAYMENTEXPORTEDBY { get; set; }
        /// <summary>
        /// DEXPORTEDON is not nullable, so an entry never exported reads DateTime.MinValue unless a
        /// caller sets it.
        /// </summary>
        public DateTime DEXPORTEDON { get; set; }
        public string cBankrecotime { get; set; }
        /// <summary>
        /// nEntrytype is a long and reads 0 when unset.
        /// </summary>
        public long nEntrytype { get; set; }
        public string BANKCODE { get; set; }
        public string BANKNAME { get; set; }
        public string cNarration1 { get; set; }
        public string cNarration2 { get; set; }
        public string cNarration3 { get; set; }
        public string cNarration4 { get; set; }
        /// <summary>
        /// VdebitXml is stored as raw text and is not parsed here.
        /// </summary>
        public string VdebitXml { get; set; }
        /// <summary>
        /// ChkGrdSelect defaults to false, so every new entry starts unselected.
        /// </summary>
        public bool ChkGrdSelect { get; set; }
    }
}
