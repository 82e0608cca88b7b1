/*
 * Holds one record of client, depository and bank fields as public auto-properties, mostly
 * strings, plus a list of ModADMDpIdDepository items.
 */
namespace Model
{
    public class CLDetMasterSC
    {
        public string Clientcode { get; set; }
        public string Clientname { get; set; }
        public string BrCd { get; set; }
        /// <summary>
        /// ProdCd is a short, so it holds only -32,768 to 32,767; an int outside that range needs a
        /// cast that either wraps or throws.
        /// </summary>
        public short ProdCd { get; set; }
        public string Code { get; set; }
        public string DPCode { get; set; }
        public string CDPCode { get; set; }
        public string DPID { get; set; }
        public string cFirmBen { get; set; }
        public string cDefault { get; set; }
        public string cRestrict { get; set; }
        public string cExchange { get; set; }
        public string cPOA { get; set; }
        public string cPayoutstatusquo { get; set; }
        public string DPCodeandID { get; set; }
        public string Sr_No { get; set; }
        public int Compcode { get; set; }
        /// <summary>
        /// CLIENTCODE is a separate property from Clientcode above; C# names are case-sensitive, so
        /// setting one leaves the other as it was. The same holds for DPId and DPID.
        /// </summary>
        public string CLIENTCODE { get; set; }
        public string ClientBankCode { get; set; }
        public string BankName { get; set; }
        public string AccNo { get; set; }
        public string UserName { get; set; }
        public string CreatedOn { get; set; }
        public string IPAddress { get; set; }
        public string BankAddress { get; set; }
        public string MICR { get; set; }
        public string IFSC { get; set; }
        public string AccountType { get; set; }
        public string DPType { get; set; }
        public string DPId { get; set; }
        public string CltDpId { get; set; }
        public int Def_Dp { get; set; }
        public string SETTACCTYPE { get; set; }
        public string Str1 { get; set; }
        public string Str2 { get; set; }
        public string Str3 { get; set; }
        public string Str4 { get; set; }
        public string Str5 { get; set; }
        /// <summary>
        /// The list is not created here, so it is null on a new instance and must be assigned
        /// before any items are added.
        /// </summary>
        public System.Collections.Generic.List<ModADMDpIdDepository> listModADMSC { get; set; }
    }
}
