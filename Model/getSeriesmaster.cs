/*
 * Holds one series definition: codes, description, tag, type, month, last number, and exchange,
 * branch and bank codes.
 */
namespace Model
{
    /// <summary>getSeriesmaster: the values the BLL sets and reads on it.</summary>
    public class getSeriesmaster
    {
        public string SERIESCODE { get; set; }
        public string SERIESDESC { get; set; }
        public string NCORRELATE { get; set; }
        public string SERIESTAG { get; set; }
        public string SERIESTYPE { get; set; }
        public string SERIESMONTH { get; set; }
        /// <summary>
        /// LASTSERIESNO is a string, so the caller must parse it before incrementing.
        /// </summary>
        public string LASTSERIESNO { get; set; }
        public string EXCHCODE { get; set; }
        /// <summary>
        /// SERIESDATE is nullable, so null marks that no date has been set.
        /// </summary>
        public System.DateTime? SERIESDATE { get; set; }
        public string EXCOCDE { get; set; }
        public string BRCODE { get; set; }
        public string BANKCODE { get; set; }
        public int SeId { get; set; }
        public string SeriesName { get; set; }
        public string SERIESCODEEXTRA { get; set; }
    }
}
