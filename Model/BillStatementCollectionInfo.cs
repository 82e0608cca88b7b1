/*
 * Carries one statement row where every member is a string, including dates, amounts and totals,
 * so any parsing happens outside this class.
 */
namespace Model
{
    public class BillStatementCollectionInfo
    {
        public string Dtrandt { get; set; }
        public string CEntryCode { get; set; }
        public string CClientCode { get; set; }
        public string CClientname { get; set; }
        public string Cbillnumbe { get; set; }
        public string Dbilldate { get; set; }
        public string cType { get; set; }
        public string Cnarrat { get; set; }
        /// <summary>
        /// Ntransamo, R_Total and P_Total are text, so arithmetic on them needs an explicit parse,
        /// and null is possible when unset.
        /// </summary>
        public string Ntransamo { get; set; }
        public string Chequenumb { get; set; }
        public string S_Client_Code { get; set; }
        public string R_Total { get; set; }
        public string P_Total { get; set; }
    }
}
