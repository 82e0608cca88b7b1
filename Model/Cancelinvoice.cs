using System;

namespace Model
{
    public class Cancelinvoice
    {
        public int NCTRADEINV { get; set; }
        public string NCTRADEINVNAME { get; set; }
        public DateTime TRDATE { get; set; }
        public double NTOTBASE { get; set; }
        public double NBASE { get; set; }
        public double NSERVICE { get; set; }
        public double NBROKAMT { get; set; }
        public double NPROInc { get; set; }
        public double NOTHERCHARGES { get; set; }
        public double NSLFEE { get; set; }
        public double NSERVICETAX { get; set; }
        public double NUTT { get; set; }
        public double NPROFEE { get; set; }
        public double NSTAMPDUTY { get; set; }
        public double NEXCHTXN { get; set; }
        public double NIPFFEE { get; set; }
        public double NCLPFFEE { get; set; }
        public double NEPFFEE { get; set; }
        public double NNETVAL { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public long NSETTLEMENT { get; set; }
        public long NCONTRACTNO { get; set; }
        public long NINVOICENUMBER { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public long NINSTITUTIONALMARKER { get; set; }
        public string CORDERNUMBER { get; set; }
    }
}
