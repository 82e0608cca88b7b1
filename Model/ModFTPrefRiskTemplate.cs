/*
 * Holds one risk template: a code and name, integer switches, a string twin for most switches, a
 * row number and a ConcateString. Each int and its str counterpart are separate properties, so
 * setting Margin to 1 leaves strMargin null until it is assigned too.
 */
using System;

namespace Model
{
    /// <summary>ModFTPrefRiskTemplate: the values DAL and BLL set and read on it.</summary>
    public class ModFTPrefRiskTemplate
    {
        public string TemplateCode { get; set; }
        public string TemplateName { get; set; }
        public int Commodity { get; set; }
        public int Applicable { get; set; }
        public int LasClient { get; set; }
        public int NriClient { get; set; }
        public int AgeingClient { get; set; }
        public int Margin { get; set; }
        public int Ptst { get; set; }
        public int MarginPlus { get; set; }
        public int InitialMargin { get; set; }
        public int AuthorizationType { get; set; }
        public int NPOABENEFIT { get; set; }
        public string strLasClient { get; set; }
        public string strNriClient { get; set; }
        public string strAgeingClient { get; set; }
        public string strMargin { get; set; }
        public string strPtst { get; set; }
        public string strMarginPlus { get; set; }
        public string strInitialMargin { get; set; }
        public string strAuthorizationType { get; set; }
        public string strNPOABENEFIT { get; set; }
        public int NROWNUMBER { get; set; }
        /// <summary>
        /// ConcateString is not built from the other values here; it holds whatever text is
        /// assigned to it.
        /// </summary>
        public string ConcateString { get; set; }
    }
}
