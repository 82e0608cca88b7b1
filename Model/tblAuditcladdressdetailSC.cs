using System;

namespace Model
{
    public class tblAuditcladdressdetailSC
    {
        public int RowId { get; set; }
        public string COLDFOREIGNCITY { get; set; }
        public string CNEWFOREIGNCITY { get; set; }
        public int NVALCONVERTER74 { get; set; }
        public string COLDFOREIGNPIN { get; set; }
        public string CNEWFOREIGNPIN { get; set; }
        public int NVALCONVERTER75 { get; set; }
        public string COLDFOREIGNSTATE { get; set; }
        public string CNEWFOREIGNSTATE { get; set; }
        public int NVALCONVERTER76 { get; set; }
        public string COLDFOREIGNCOUNTRY { get; set; }
        public string CNEWFOREIGNCOUNTRY { get; set; }
        public int NVALCONVERTER77 { get; set; }
        public string COLDFOREIGNRESTEL { get; set; }
        public string CNEWFOREIGNRESTEL { get; set; }
        public int NVALCONVERTER78 { get; set; }
        public string COLDFOREIGNOFFICETEL { get; set; }
        public string CNEWFOREIGNOFFICETEL { get; set; }
        public int NVALCONVERTER79 { get; set; }
        public string COLDFOREIGNRESFAX { get; set; }
        public string CNEWFOREIGNRESFAX { get; set; }
        public int NVALCONVERTER80 { get; set; }
        public string COLDFOREIGNOFFICEFAX { get; set; }
        public string CNEWFOREIGNOFFICEFAX { get; set; }
        public int NVALCONVERTER81 { get; set; }
        public string COLDFOREIGNMOBILE { get; set; }
        public string CNEWFOREIGNMOBILE { get; set; }
        public int NVALCONVERTER82 { get; set; }
        public string COLDGSTNO { get; set; }
        public string CNEWGSTNO { get; set; }
        public int NVALCONVERTER83 { get; set; }
        public string CMODULE { get; set; }
        public string CINTERNALACTION { get; set; }
        public string CMACHINEIP { get; set; }
        public DateTime DMODDATE { get; set; }
        public string CMODIFIEDBY { get; set; }
    }
}
