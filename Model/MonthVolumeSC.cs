namespace Model
{
    public class MonthVolumeSC
    {
        public string CYEAR { get; set; }
        public string CMONTH { get; set; }
        public string NTOTALTURN { get; set; }
    }
}
