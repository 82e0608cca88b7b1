/*
 * Holds one charges-exception row as settable properties with no logic. It mixes symbol and charge
 * fields with date windows, rates and book-type values.
 */
using System;

namespace Model
{
    /// <summary>GetScripChargesException: the values the BLL sets and reads on it.</summary>
    public class GetScripChargesException
    {
        public string CSYMBOL { get; set; }
        /// <summary>
        /// NFUTCHARGES and NOPTCHARGES are strings, so callers must parse them before any
        /// arithmetic.
        /// </summary>
        public string NFUTCHARGES { get; set; }
        public string NOPTCHARGES { get; set; }
        /// <summary>
        /// DVALIDUPTO, STARTDATE and ENDDATE read DateTime.MinValue when unset, while RECORDDATE is
        /// nullable and starts as null, so only RECORDDATE can show a missing date.
        /// </summary>
        public DateTime DVALIDUPTO { get; set; }
        public int NRECORDNO { get; set; }
        public string EXCHANGE { get; set; }
        public string SCODE { get; set; }
        public string SNAME { get; set; }
        public DateTime STARTDATE { get; set; }
        public DateTime ENDDATE { get; set; }
        public DateTime? RECORDDATE { get; set; }
        public double PURCHASERATE { get; set; }
        public double CUTOFFRATE { get; set; }
        public string CUTOFFRATETIME { get; set; }
        /// <summary>
        /// inonlyledgercredit and inonlypoaclients are doubles, not bools, so whatever flag values
        /// callers use are stored as numbers.
        /// </summary>
        public double inonlyledgercredit { get; set; }
        public double inblockpercentage { get; set; }
        public string BOKKTYPE { get; set; }
        public string BOKKTYPENAME { get; set; }
        public string CHARGECODE { get; set; }
        public string INTERNALDESCRIPTION { get; set; }
        public double inonlypoaclients { get; set; }
    }
}
