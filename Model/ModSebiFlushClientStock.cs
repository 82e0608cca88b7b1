/*
 * Holds one scrip line for a client within a batch as plain properties. The line carries grouping
 * codes, depository code pairs, a scrip, quantities and value, the same code and name pairs as the
 * client row model, and a transaction date.
 */
using System;

namespace Model
{
    /// <summary>ModSebiFlushClientStock: the values the BLL sets and reads on it.</summary>
    public class ModSebiFlushClientStock
    {
        /// <summary>
        /// A short, so batch numbers are limited to -32768 through 32767, narrower than the int on
        /// the client row model. Copying an int batch number here needs an explicit cast, which in
        /// an unchecked context wraps 32768 to -32768.
        /// </summary>
        public short nBatchNumber { get; set; }
        public string cClientcode { get; set; }
        public string cClientname { get; set; }
        public string cBranchcode { get; set; }
        public string cFamilycode { get; set; }
        public string cDealercode { get; set; }
        public string cIntroducercode { get; set; }
        public string cTermcode { get; set; }
        public string cSubfamily { get; set; }
        public string cRelationshipcode { get; set; }
        public string cBendpid { get; set; }
        public string cBendpcode { get; set; }
        public string cScripcode { get; set; }
        public string cScripname { get; set; }
        public string cGiventodpid { get; set; }
        public string cGiventodpcode { get; set; }
        /// <summary>
        /// nQuantity, nPledgequantity and nTotalquantity are stored separately, and nothing here
        /// keeps nTotalquantity in step with the other two.
        /// </summary>
        public double nQuantity { get; set; }
        public double nTotalvalue { get; set; }
        public string Crocode { get; set; }
        public string Croname { get; set; }
        public string Czocode { get; set; }
        public string Czoname { get; set; }
        public string Cbranchname { get; set; }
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
        public double nPledgequantity { get; set; }
        public double nTotalquantity { get; set; }
        /// <summary>
        /// Declared last, and it defaults to DateTime.MinValue when unset.
        /// </summary>
        public DateTime dTransactiondate { get; set; }
    }
}
