using System;

namespace Model
{
    /// <summary>ReciptImportExcParam: the values DAL and BLL set and read on it.</summary>
    public class ReciptImportExcParam
    {
        public string ICFIRMNUMBER { get; set; }
        public string ICFINANCIALYEAR { get; set; }
        public string ICIMPORTFILE { get; set; }
        public string icmainfilename { get; set; }
        public string ICFILEDIRECTORY { get; set; }
    }
}
