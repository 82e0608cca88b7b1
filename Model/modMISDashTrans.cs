/*
 * Per-exchange summary of trade counts and turnovers held as independent numbers, with no logic.
 * NTOTALTRADES and the gross turnovers are stored as given rather than summed from the buy and
 * sell members.
 */
namespace Model
{
    /// <summary>modMISDashTrans: the values the BLL sets and reads on it.</summary>
    public class modMISDashTrans
    {
        public string CEXCHCODE { get; set; }
        public double NBUYTRADES { get; set; }
        public double NSELLTRADES { get; set; }
        public double NTOTALTRADES { get; set; }
        public double NBUYTURNOVER { get; set; }
        public double NSELLTURNOVER { get; set; }
        public double NGROSSTURNOVER { get; set; }
        public double NPREMBUYTURNOVER { get; set; }
        public double NPREMSELLTURNOVER { get; set; }
        public double NPREMGROSSTURNOVER { get; set; }
        public string CTRADETIME { get; set; }
        /// <summary>
        /// Time values are kept as strings, so sorting them compares text.
        /// </summary>
        public string DINSERTDATETIME { get; set; }
        public double NFAILURERECORDS { get; set; }
        /// <summary>
        /// Long, while the other counts are double, so values copied between them need a cast.
        /// </summary>
        public long nDuplicaterecords { get; set; }
    }
}
