/*
 * Holds one row of client and scrip data as public auto-properties: fourteen text codes and names
 * followed by eight double figures.
 */
namespace Model
{
    public class CCRepledgeSTK
    {
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCDERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CCMCCCODE { get; set; }
        public string CSEGMENT { get; set; }
        /// <summary>
        /// The eight doubles read 0 when never set, and nothing here ties one to another, so any
        /// relation between NQUANTITY, NMARKETRATE and the NVAL figures is kept only by the code
        /// that fills the row.
        /// </summary>
        public double NCASHAPPROVEDSCRIP { get; set; }
        public double NAPPROVED { get; set; }
        public double NMAXQTY { get; set; }
        public double NQUANTITY { get; set; }
        public double NBENFACTOR { get; set; }
        public double NMARKETRATE { get; set; }
        public double NVALBHCUT { get; set; }
        public double NVALAHCUT { get; set; }
    }
}
