/*
 * Repeats the three members of VariableNetWorthSC and adds ten string codes. The two classes are
 * unrelated by inheritance, so one cannot be passed where the other is expected.
 */
using System;

namespace Model
{
    public class VariableNetWorthZoomSC
    {
        public DateTime DTRANSACTIONDATE { get; set; }
        public string CSEGMENT { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CFAMILYCODE { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CTERMCODE { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CSUBFAMILY { get; set; }
        public double NFUNDRETAINED { get; set; }
    }
}
