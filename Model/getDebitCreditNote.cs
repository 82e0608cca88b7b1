/*
 * Holds one record as auto-properties with no logic: header values, registered and correspondence
 * address blocks, tax registration fields, and a second set of payment and cheque fields. Some
 * values that look like dates or numbers, such as dChequedate, vDate and nGrpamt, are strings,
 * while JVDATE and JV_DATE are DateTime. Callers must know which form each member uses.
 */
using System;

namespace Model
{
    public class getDebitCreditNote
    {
        public string JVNUMBER { get; set; }
        /// <summary>
        /// JVDATE and JV_DATE are two separate DateTime members with their own storage. Setting one
        /// leaves the other at DateTime.MinValue.
        /// </summary>
        public DateTime JVDATE { get; set; }
        public DateTime JV_DATE { get; set; }
        public string JVOOWNCODE { get; set; }
        /// <summary>
        /// JVDEBIT and JVCREDIT are doubles, so amounts carry binary rounding, and sums of many
        /// values can drift in the last decimal places.
        /// </summary>
        public double JVDEBIT { get; set; }
        public double JVCREDIT { get; set; }
        public string JVPOS { get; set; }
        public string JVDESC1 { get; set; }
        public string JVDESC2 { get; set; }
        public string JVDESC3 { get; set; }
        public string JVDESC4 { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CPREFIX { get; set; }
        public string CADDRESS1 { get; set; }
        public string CADDRESS2 { get; set; }
        public string CADDRESS3 { get; set; }
        public string CCITY { get; set; }
        /// <summary>
        /// Both pin code members are ints, so an unset one reads 0 and leading zeros are not kept.
        /// </summary>
        public int NPINCODE { get; set; }
        public string CCOUNTRY { get; set; }
        public string CTEL1 { get; set; }
        public string CTEL2 { get; set; }
        public string CTEL3 { get; set; }
        public string CFAX { get; set; }
        public string CMOBILE { get; set; }
        public string CREFERRED { get; set; }
        public string CSTATE { get; set; }
        public string CSTDNO { get; set; }
        public string CCONDELSTATUS { get; set; }
        public string CPANGIR { get; set; }
        public string CSEBIREGNO { get; set; }
        public string CMAPINID { get; set; }
        public string CCORRADDRESS1 { get; set; }
        public string CCORRADDRESS2 { get; set; }
        public string CCORRADDRESS3 { get; set; }
        public string CCORRCITY { get; set; }
        public int NCORRPINCODE { get; set; }
        public string CCORRCOUNTRY { get; set; }
        public string CCORRSTATE { get; set; }
        public int NJOURNALTYPE { get; set; }
        /// <summary>
        /// CGSTNO and CGSTNUMBER are distinct string members; nothing here copies one into the
        /// other.
        /// </summary>
        public string CGSTNO { get; set; }
        public string CGSTNUMBER { get; set; }
        public double NGSTSTATECODE { get; set; }
        public double NINVOICEGSTSTATECODE { get; set; }
        public string CGSTSTATE { get; set; }
        public string CGSTSTATEADDRESS { get; set; }
        /// <summary>
        /// From here the names switch to mixed case. cBranchcode and CBRANCHCODE differ only by
        /// case, and because C# is case-sensitive they are separate properties with separate
        /// values.
        /// </summary>
        public string cName { get; set; }
        public string Vouchertype { get; set; }
        public string paymode { get; set; }
        public double vAmount { get; set; }
        public string cChequeno { get; set; }
        public string dChequedate { get; set; }
        public string cClientcode { get; set; }
        public string nGrpamt { get; set; }
        public string cBankname { get; set; }
        public string cBankbranchname { get; set; }
        public string cVouchernumber { get; set; }
        public string vDate { get; set; }
        public string cBankcode { get; set; }
        public string cBranchcode { get; set; }
        public string cBankbranchcode { get; set; }
        public string cMicr { get; set; }
        public string vDescription { get; set; }
        public string cCrdrcode { get; set; }
    }
}
