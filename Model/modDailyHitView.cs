namespace Model
{
    public class modDailyHitView
    {
        public string CFIRMNUMBER { get; set; }
        public string COPERATOR { get; set; }
        public string CMENUNAME { get; set; }
        public string DLDDATETIME { get; set; }
        public string CACCESSEDFROM { get; set; }
        public string CLOGINCOMPUTER { get; set; }
        public string CBRANCHSTATUS { get; set; }
    }
}
