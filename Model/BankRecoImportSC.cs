/*
 * Describes one bank-reconciliation import: the source bank, the file names, the account, and
 * flags for file existence and CMS handling.
 */
using System;

namespace Model
{
    public class BankRecoImportSC
    {
        public string CSOURCEBANK { get; set; }
        public string OOWNCODE { get; set; }
        public string CFILENAME { get; set; }
        public string FileType { get; set; }
        public string FIBSACCT { get; set; }
        public string CBANKNAME { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset instance reports DateTime.MinValue.
        /// </summary>
        public DateTime DBANKRECOIMPORTDATE { get; set; }
        public bool IsFileExists { get; set; }
        public string NEWFILENAME { get; set; }
        public string CACCOUNTNO { get; set; }
        public string CMSFlag { get; set; }
        public string tcOrignalfilename { get; set; }
        /// <summary>
        /// Despite the tc prefix, this is a bool that defaults to false.
        /// </summary>
        public bool tcIgnoreCMS { get; set; }
    }
}
