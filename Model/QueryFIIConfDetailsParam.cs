using System;

namespace Model
{
    /// <summary>QueryFIIConfDetailsParam: the values DAL and BLL set and read on it.</summary>
    public class QueryFIIConfDetailsParam
    {
        public string icclientcode { get; set; }
        public string informatnumber { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icsegment { get; set; }
        public string icemailbody { get; set; }
        public string icfiledirectory { get; set; }
        public string icFamilyCode { get; set; }
    }
}
