/*
 * Holds a single beneficiary record with many of the same names as GetBenMaster. It also adds firm
 * number, margin exchange, depository, value member, bank account type, IFSC and MICR strings. The
 * two classes share no base type, so a property added to one has to be copied into the other by
 * hand.
 */
namespace Model
{
    public class GetBenMasterSingle
    {
        public string CFIRMNUMBER { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CDESCRIPTION { get; set; }
        public string CMARGINACCOUNT { get; set; }
        public string CSEGMENT { get; set; }
        /// <summary>
        /// NPRODUCTCODE and NNBFCAPPROVEDSCRIPS are ints here, while GetBeneficiaryMaster stores
        /// the same names as double.
        /// </summary>
        public int NPRODUCTCODE { get; set; }
        public int NNBFCAPPROVEDSCRIPS { get; set; }
        public string CMARGINEXCHANGE { get; set; }
        public string CDEPOSITORY { get; set; }
        /// <summary>
        /// VALUEMEMBER is an ordinary string property with no tie to any other field in this class.
        /// </summary>
        public string VALUEMEMBER { get; set; }
        public string Benid { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string BankAccNo { get; set; }
        /// <summary>
        /// BankAccType exists only on this class and not on GetBenMaster.
        /// </summary>
        public string BankAccType { get; set; }
        public string BankName { get; set; }
        public string BenType { get; set; }
        public string Branch { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string DpId { get; set; }
        public string DpName { get; set; }
        public string EMail { get; set; }
        public string Exchid { get; set; }
        public string GrpCode { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// Lock details are plain strings, as they are on GetBenMaster.
        /// </summary>
        public string Locked { get; set; }
        public string Mobile { get; set; }
        public string Name { get; set; }
        public string OEMail { get; set; }
        public string OSTD { get; set; }
        public string Otele { get; set; }
        public string Pan { get; set; }
        public string Photo { get; set; }
        public string Pincode { get; set; }
        public string Remark { get; set; }
        public string SebiNo { get; set; }
        public string State { get; set; }
        public string STD { get; set; }
        public string Tele { get; set; }
        public string Vkey { get; set; }
        public string Saign { get; set; }
        public string Lockedon { get; set; }
        public string Lockedby { get; set; }
        public string Lockreason { get; set; }
        /// <summary>
        /// IfscCode and MICRCode are strings, so leading zeros are kept.
        /// </summary>
        public string IfscCode { get; set; }
        public string MICRCode { get; set; }
    }
}
