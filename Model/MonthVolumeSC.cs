/*
 * One month's NTOTALTURN, with the year and month held as strings.
 */
namespace Model
{
    public class MonthVolumeSC
    {
        public string CYEAR { get; set; }
        public string CMONTH { get; set; }
        public double NTOTALTURN { get; set; }
    }
}
