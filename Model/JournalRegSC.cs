/*
 * Holds one journal register line: date, voucher number and name, client hierarchy codes, debit
 * and credit amounts, descriptive text, book type and invoice details.
 */
using System;

namespace Model
{
    /// <summary>JournalRegSC: the values the BLL sets and reads on it.</summary>
    public class JournalRegSC
    {
        public DateTime JV_DATE { get; set; }
        public string OOWNCODE { get; set; }
        public string JVNUMBER { get; set; }
        public string JVNUMCHK { get; set; }
        public string JVNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string JVPOS { get; set; }
        /// <summary>
        /// JVDEBIT and JVCREDIT are separate doubles, and the class keeps no balance between them.
        /// </summary>
        public double JVDEBIT { get; set; }
        public double JVCREDIT { get; set; }
        public string EXCHANGE { get; set; }
        public string JVDESC1 { get; set; }
        public string JVDESC2 { get; set; }
        public string JVDESC3 { get; set; }
        public string JVDESC4 { get; set; }
        public string DESCRIPT { get; set; }
        public string SPECIAL { get; set; }
        public string BOOKTYPE { get; set; }
        public int VALLAN { get; set; }
        public string cInvoicenumber { get; set; }
        public int nIncomeflag { get; set; }
        /// <summary>
        /// nInvoicenumber and nRevInvoicenumber are longs that default to 0.
        /// </summary>
        public long nInvoicenumber { get; set; }
        public long nRevInvoicenumber { get; set; }
        /// <summary>
        /// dInvoicedate is nullable, unlike JV_DATE, so a missing invoice date reads as null rather
        /// than DateTime.MinValue.
        /// </summary>
        public DateTime? dInvoicedate { get; set; }
        public bool IsImage { get; set; }
        public int NJOURNALTYPE { get; set; }
    }
}
