/*
 * A flat property bag of six strings, among them CCLIENTCODE and CSCRIPCODE, and a run of double
 * amounts, with no logic, checks or links between the fields.
 */
namespace Model
{
    /// <summary>tblNetstock: the values the BLL sets and reads on it.</summary>
    public class tblNetstock
    {
        public string CCLIENTCODE { get; set; }
        public string NMUTUALSCRIP { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// NAPPROVED and NILLIQUID are strings, not bools, so any test on them compares text, and
        /// an unset one is null.
        /// </summary>
        public string NAPPROVED { get; set; }
        public string NILLIQUID { get; set; }
        /// <summary>
        /// The doubles start at 0, so a value that was never set can't be told from one set to
        /// zero.
        /// </summary>
        public double NNETSTOCKS { get; set; }
        public double NNETRELSTOCKS { get; set; }
        public double NMARKETRATE { get; set; }
        public double NBENBSTOCKS { get; set; }
        public double NBENBRELSTOCKS { get; set; }
        public double NBENBVALUE { get; set; }
        public double NBENBRELVALUE { get; set; }
        public double NBENVALUE { get; set; }
        public double NBENRELVALUE { get; set; }
        public double NMAXPOSBHCUTLIMIT { get; set; }
        public double NMAXPOSSTOCKLIMIT { get; set; }
        public double NPOABVALUE { get; set; }
        public double NPOABRELVALUE { get; set; }
        public double NPOAVALUE { get; set; }
        public double NPOARELVALUE { get; set; }
        public double NCOLLBVALUE { get; set; }
        public double NCOLLBRELVALUE { get; set; }
        public double NCOLLVALUE { get; set; }
        public double NCOLLRELVALUE { get; set; }
        public double NOSSETTLEMENT { get; set; }
        public double NOSSALES { get; set; }
        public double NPOAQTY { get; set; }
        public double NPOARELQTY { get; set; }
        public double NMARGINQTY { get; set; }
        public double NMARGINRELQTY { get; set; }
        public double NFREEPOAQTY { get; set; }
        public double NFREEPOABVALUE { get; set; }
        public double NFREEPOAVALUE { get; set; }
        public double NFREEPOABRELVALUE { get; set; }
        public double NFREEPOARELVALUE { get; set; }
        /// <summary>
        /// Nothing here bounds NVALFACTOR or applies it to the other fields; it is a plain double
        /// like them.
        /// </summary>
        public double NVALFACTOR { get; set; }
    }
}
