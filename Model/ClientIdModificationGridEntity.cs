/*
 * Represents one grid row as public auto-properties with no behaviour. Old and new values sit in
 * separate pairs, such as COLDCLIENTID with CNEWCLIENTID and COLDCLIENTNAME with CNEWCLIENTNAME.
 * Comparing or swapping them is done by the code that fills and reads the row.
 */
namespace Model
{
    public class ClientIdModificationGridEntity
    {
        public string CBUYSELL { get; set; }
        public string CORDERNUMBER { get; set; }
        public string OOWNCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string COLDCLIENTID { get; set; }
        public string CTERMCODE { get; set; }
        public string CNEWCLIENTNAME { get; set; }
        public string COLDCLIENTNAME { get; set; }
        public string CNEWCLIENTID { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string COMPCODE { get; set; }
        public string SCRIPNAME { get; set; }
        public string CMEMBERSHIPCODE { get; set; }
        public string COTHERPARTICIPANT { get; set; }
        public string CNSESYMBOL { get; set; }
        public string CNSESERIES { get; set; }
        public string CCONTRACT { get; set; }
        /// <summary>
        /// NTOTALVALUE, NQUANTITY and NMARKETRATE are doubles that default to 0. Nothing here ties
        /// NTOTALVALUE to the product of the other two, so callers keep them consistent.
        /// </summary>
        public double NTOTALVALUE { get; set; }
        public double NQUANTITY { get; set; }
        public string COLDINSTFLAG { get; set; }
        public string CTERMINALNUMBER { get; set; }
        public string CINSTFLAG { get; set; }
        public string CTRADENO { get; set; }
        public double NMARKETRATE { get; set; }
        public string CBSEDOWNLOADCODE { get; set; }
        public string cPannumber { get; set; }
        public string CSTKCODE { get; set; }
        public string COLDCPCODE { get; set; }
    }
}
