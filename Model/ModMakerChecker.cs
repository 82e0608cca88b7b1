/*
 * Holds one voucher or ledger entry with its client, bank and grouping codes and several amounts,
 * all as independent get/set properties. No property is checked or derived from another. Values
 * such as TotalVoucherAmount must be filled by whoever builds the object, and they can disagree
 * with the per-entry amounts.
 */
namespace Model
{
    public class ModMakerChecker
    {
        public string CCLEARENTRIES { get; set; }
        public string OOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string EXCHANGE { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        public double NEFFBALANCE { get; set; }
        public double NFINAMT { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CGROUPCODE { get; set; }
        public string CTERMCODE { get; set; }
        /// <summary>
        /// The date is a string, not a DateTime, so its format is whatever the filler stores and it
        /// sorts as text.
        /// </summary>
        public string CBDATE { get; set; }
        /// <summary>
        /// NVOUCHERAMT and nVoucheramount below differ only in case. C# treats them as two
        /// properties, so setting one leaves the other at 0.
        /// </summary>
        public double NVOUCHERAMT { get; set; }
        public string CBANKCODE { get; set; }
        public string CCHEQUENO { get; set; }
        public string CBANKNAME { get; set; }
        public string CRECBANKCODE { get; set; }
        public string CBANKACCOUNTNUMBER { get; set; }
        public string CLASTMODIFIEDBY { get; set; }
        public double NFINDRCR { get; set; }
        public double NEFFDRCR { get; set; }
        public string CDESELECT { get; set; }
        public string CCONTRA { get; set; }
        public string CBNUMBER { get; set; }
        public string CDESCRIPT1 { get; set; }
        public string CDESCRIPT2 { get; set; }
        public string CDESCRIPT3 { get; set; }
        public string CDESCRIPT4 { get; set; }
        public string CBPOS { get; set; }
        /// <summary>
        /// An int, so an unset entry reads as 0 and cannot be told apart from an explicit 0;
        /// NJORDER below behaves the same way.
        /// </summary>
        public int NCASHBANKTYPE { get; set; }
        public int NJORDER { get; set; }
        /// <summary>
        /// Not computed from the per-entry amounts, so it stays 0 unless assigned.
        /// </summary>
        public double TotalVoucherAmount { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string cUtrnumber { get; set; }
        public string CSUBGROUP { get; set; }
        public string CBANKGROUPCODE { get; set; }
        public string CBANKFAMILYCODE { get; set; }
        public string CBANKSUBGROUP { get; set; }
        public double nVoucheramount { get; set; }
        public string cVoucherposition { get; set; }
        public int NPRODUCTCODE { get; set; }
    }
}
