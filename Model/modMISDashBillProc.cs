namespace Model
{
    /// <summary>modMISDashBillProc: the values the BLL sets and reads on it.</summary>
    public class modMISDashBillProc
    {
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public long NSETTLEMENT { get; set; }
        public string COPERATOR { get; set; }
        public string CMENUNAME { get; set; }
        public string CSTARTTIME { get; set; }
        public string CENDTIME { get; set; }
    }
}
