/*
 * Carries one journal voucher row in two sets of fields: upper-case ones typed as DateTime and
 * double, and lower-case ones such as vDate, entrydate and timeofEntry kept as strings. There is
 * no logic, so nothing keeps the two sets consistent.
 */
using System;

namespace Model
{
    public class getJournalVoucherDetails
    {
        public DateTime DJOURNDATE { get; set; }
        public string CACCOUNTCODE { get; set; }
        public string CJVNUMBER { get; set; }
        public string CJVNNAME { get; set; }
        public string JVPOS { get; set; }
        /// <summary>
        /// JVDEBIT and JVCREDIT are strings while vAmount is a double, so sums over them need
        /// parsing first.
        /// </summary>
        public string JVDEBIT { get; set; }
        public string JVCREDIT { get; set; }
        public string EXCHANGE { get; set; }
        public string BOOKTYPE { get; set; }
        public double VALLAN { get; set; }
        public string SPECIAL { get; set; }
        public string CDESCRIPTION1 { get; set; }
        public string CDESCRIPTION2 { get; set; }
        public string CDESCRIPTION3 { get; set; }
        public string CDESCRIPTION4 { get; set; }
        public string CENTRYCREATEDBY { get; set; }
        /// <summary>
        /// NJORDER and NJOURNALTYPE are doubles that read 0 when unset, which looks the same as a
        /// real 0.
        /// </summary>
        public double NJORDER { get; set; }
        public double NJOURNALTYPE { get; set; }
        public double vAmount { get; set; }
        public string Cwcode { get; set; }
        public string vDate { get; set; }
        public string accode { get; set; }
        public string account_name { get; set; }
        public string Vouchertype { get; set; }
        public string cReferenceno { get; set; }
        public string vouchernumber { get; set; }
        public string cBillnumber { get; set; }
        public string crdr { get; set; }
        public string Narration { get; set; }
        public string group_display_code { get; set; }
        public string entrydate { get; set; }
        public string timeofEntry { get; set; }
    }
}
