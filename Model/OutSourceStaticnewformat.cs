/*
 * Holds one row of text fields, a DateTime and int counters, with no behaviour. Because the
 * counters are ints, summing them across many rows into an int can overflow past int.MaxValue; a
 * long accumulator avoids that.
 */
using System;

namespace Model
{
    /// <summary>OutSourceStaticnewformat: the values the BLL sets and reads on it.</summary>
    public class OutSourceStaticnewformat
    {
        public int _NNOOFCONTRACT { get; set; }
        public DateTime _DTRANDATE { get; set; }
        public string _CCLIENTCODE { get; set; }
        public string _CCLIENTNAME { get; set; }
        public string _CBRANCHCODE { get; set; }
        public string _CPRINTBRANCH { get; set; }
        public string _CADDRESS1 { get; set; }
        public string _CADDRESS2 { get; set; }
        public string _CADDRESS3 { get; set; }
        public string _CCITY { get; set; }
        public string _CSTATE { get; set; }
        public int _NPINCODE { get; set; }
        /// <summary>
        /// NCOMMONCONTCTR, NCOMMONBILLCTR and NPRNPLEDGE have no leading underscore, unlike their
        /// neighbours, so any lookup by name must match them exactly as written.
        /// </summary>
        public int NCOMMONCONTCTR { get; set; }
        public int NCOMMONBILLCTR { get; set; }
        public int _NMARGIN { get; set; }
        public int _NEXCH3CONT { get; set; }
        public int _NEXCH3BILL { get; set; }
        public int _NEXCH4CONT { get; set; }
        public int _NEXCH4BILL { get; set; }
        /// <summary>
        /// A string, while the counters around it are ints.
        /// </summary>
        public string _CECONFIRMATION { get; set; }
        public int _NMCXCONTCTR { get; set; }
        public int _NMCXBILLCTR { get; set; }
        public int _NNCDXCONTCTR { get; set; }
        public int _NNCDXBILLCTR { get; set; }
        public string _UCCCLIENTCATEGORY { get; set; }
        public string _CSERVICEBRANCH { get; set; }
        public int _NPRINTCONT { get; set; }
        public int _NPRINTMARG { get; set; }
        public int NPRNPLEDGE { get; set; }
    }
}
