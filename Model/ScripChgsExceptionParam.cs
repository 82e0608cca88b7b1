/*
 * Gathers parameter values as public properties with no logic linking them.
 */
using System;

namespace Model
{
    /// <summary>ScripChgsExceptionParam: the values DAL and BLL set and read on it.</summary>
    public class ScripChgsExceptionParam
    {
        public string icscripcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public int inoptionselected { get; set; }
        public DateTime idstartdate { get; set; }
        public DateTime idenddate { get; set; }
        /// <summary>
        /// Stored as a string, unlike idstartdate and idenddate, which are DateTime. Callers must
        /// format or parse it themselves.
        /// </summary>
        public string idOldstartdate { get; set; }
        public string icBooktypecode { get; set; }
        public DateTime idRecorddate { get; set; }
        public double inpurchaserate { get; set; }
        public double inonlyledgercredit { get; set; }
        public double inblockpercentage { get; set; }
        public double inCutoffrate { get; set; }
        public string iccutofftime { get; set; }
        public double inonlypoaclients { get; set; }
        public string icexchcode { get; set; }
        public string icchargecode { get; set; }
        /// <summary>
        /// icOldChargecode sits beside icchargecode as a separate string, just as idOldstartdate
        /// sits beside idstartdate. Nothing here copies one into the other.
        /// </summary>
        public string icOldChargecode { get; set; }
        public string CSYMBOL { get; set; }
        /// <summary>
        /// NFUTCHARGES and NOPTCHARGES are strings despite their N prefix, so any numeric use of
        /// them needs parsing.
        /// </summary>
        public string NFUTCHARGES { get; set; }
        public string NOPTCHARGES { get; set; }
        public DateTime DVALIDUPTO { get; set; }
    }
}
