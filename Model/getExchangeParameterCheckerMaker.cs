/*
 * Auto-property holder with no logic. Some names appear in two casings, such as description and
 * DESCRIPTION. Because C# is case-sensitive, these are separate members holding separate values.
 */
using System;

namespace Model
{
    /// <summary>getExchangeParameterCheckerMaker: the values DAL and BLL set and read on it.</summary>
    public class getExchangeParameterCheckerMaker
    {
        public string FIELDNAME { get; set; }
        public string UPDATED { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string Column1 { get; set; }
        public string Extrakey { get; set; }
        public string secexpiry { get; set; }
        public string Data { get; set; }
        public int lenattribute { get; set; }
        public string onlinegsorclg { get; set; }
        public string spl { get; set; }
        public string futureeffect { get; set; }
        public string respcode { get; set; }
        public string hqdesc { get; set; }
        /// <summary>
        /// effectivedate is text, not a DateTime, so nothing checks that a valid date is set.
        /// </summary>
        public string effectivedate { get; set; }
        public int sno { get; set; }
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// NORDER is a string, so sorting on it is textual: "10" comes before "9".
        /// </summary>
        public string NORDER { get; set; }
        public string ORIGINAL { get; set; }
        public int CONVERTERVALUE { get; set; }
        public string EXCHANGE { get; set; }
    }
}
