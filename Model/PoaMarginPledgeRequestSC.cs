/*
 * Holds one request row that spans exchange order fields, DP and clearing codes, quantities,
 * valuation figures and audit fields such as CUSERNAME and CMACHINEIP. It is a plain property bag,
 * so strings start null, ints and doubles start at 0, and the four DateTime fields start at
 * DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>PoaMarginPledgeRequestSC: the values the BLL sets and reads on it.</summary>
    public class PoaMarginPledgeRequestSC
    {
        /// <summary>
        /// CLIENTOCODE, spelled as it is, is a separate property from CCLIENTCODE below, and
        /// nothing copies one into the other.
        /// </summary>
        public string CLIENTOCODE { get; set; }
        public string SCRIP { get; set; }
        /// <summary>
        /// ETIME, DDATE and TIME are strings, while DREQUESTDATE, DTRANSACTIONDATE, DENTRYDONEDATE
        /// and DCLOSUREDATE are DateTime. Time values therefore come in two forms, and the strings
        /// need parsing before they can be compared.
        /// </summary>
        public string ETIME { get; set; }
        public string CEXCHANGEID { get; set; }
        public string CEXCHORDERNO { get; set; }
        public string CORDERNO { get; set; }
        public int NVERREJ { get; set; }
        public string CREMARK { get; set; }
        public string DDATE { get; set; }
        public int TYPE { get; set; }
        public string TIME { get; set; }
        public string CCUSTODIANCODE { get; set; }
        public string IDENTIFIER { get; set; }
        public string FROMDPCODE { get; set; }
        public string TODPCODE { get; set; }
        public string TASSOCIATE { get; set; }
        public DateTime DREQUESTDATE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTABBR { get; set; }
        public string FIBSACCT { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public DateTime DTRANSACTIONDATE { get; set; }
        public double NREQUESTEDQTY { get; set; }
        /// <summary>
        /// NACCEPETEDQTY keeps its spelling, so code that binds by name must match it exactly.
        /// </summary>
        public double NACCEPETEDQTY { get; set; }
        public string CPRFNUMBER { get; set; }
        public DateTime DENTRYDONEDATE { get; set; }
        public DateTime DCLOSUREDATE { get; set; }
        public string CSEGMENTTYPE { get; set; }
        public double NERRORCODE { get; set; }
        public string CERRORMESSAGE { get; set; }
        public string CSTATUS { get; set; }
        public string CENTRYDONEAT { get; set; }
        public string CUSERNAME { get; set; }
        public string CMACHINEIP { get; set; }
        public string cDpid { get; set; }
        public string cDpcode { get; set; }
        public string cPledgeedpid { get; set; }
        public string cPledgordpcode { get; set; }
        public double NTRANSACTIONNO { get; set; }
        public double NSUBTRANSACTIONNO { get; set; }
        public double NMAINDPTRANSACTIONNO { get; set; }
        public string CCLEARINGCODE { get; set; }
        public string CDPMARKETTYPE { get; set; }
        public string CCDSLBOOKTYPECODE { get; set; }
        public string CNSDLBOOKTYPECODE { get; set; }
        public string CNSDLCLEARINGID { get; set; }
        public string CNSDLTRFBOOKTYPECODE { get; set; }
        public string CFIRMNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CTERMINALCODE { get; set; }
        public double NPLEDGEREPLEDGE { get; set; }
        public int NSRNO { get; set; }
        public string CCDSLSEGMENTTYPE { get; set; }
        public double nPoastock { get; set; }
        public double nReturnedqty { get; set; }
        public double NSHORTAGE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CPOADPCODE { get; set; }
        public string CPOADPID { get; set; }
        public double NFREEQUANTITY { get; set; }
        /// <summary>
        /// NPRODCTCODE is an int spelled unlike the NPRODUCTCODE of the other models, so copying by
        /// name between them will not match it.
        /// </summary>
        public int NPRODCTCODE { get; set; }
        public double NEARMARKQUANTITY { get; set; }
        public double NALLOWABLE { get; set; }
        public double NVALFACTOR { get; set; }
        public double NMARKETRATE { get; set; }
        /// <summary>
        /// NEARMARKVALUE and NNEWENTEREDVALUE are stored values. Nothing here combines
        /// NEARMARKQUANTITY or NENTEREDQUANTITY with NMARKETRATE or NVALFACTOR, so a caller that
        /// changes a quantity or rate must recompute them.
        /// </summary>
        public double NEARMARKVALUE { get; set; }
        public double NENTEREDQUANTITY { get; set; }
        public string cPoaaccount { get; set; }
        public double NNEWENTEREDVALUE { get; set; }
    }
}
