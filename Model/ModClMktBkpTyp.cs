using System;

namespace Model
{
    /// <summary>ModClMktBkpTyp: the values DAL and BLL set and read on it (NSettlement a number and NAddToHavala a flag, as they set and read them).</summary>
    public class ModClMktBkpTyp
    {
        public string CEXCHANGE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string COPERATION { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        public bool NSelect { get; set; }
        public string CFILENAME { get; set; }
        public string CFILETYPE { get; set; }
        public DateTime DTRANDATE { get; set; }
        public bool NCOMMONFILEFORMAT { get; set; }
        public DateTime DENDDATE { get; set; }
        public int NSettlement { get; set; }
            public string CRESPONSEMSG { get; set; }
        public string CNEWFILENAME { get; set; }
        public string tcMainFilename { get; set; }
        public string COPTFILENAME { get; set; }
        public string CORIGINALFileName { get; set; }
        public bool NAddToHavala { get; set; }
        public bool NAddToOblig { get; set; }
    }
}
