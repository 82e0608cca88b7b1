/*
 * Auto-properties with no behaviour. invallan and insettlevallan are longs, while Clearvallan and
 * all the date members are strings.
 */
using System;

namespace Model
{
    /// <summary>SettelmentParam: the values DAL and BLL set and read on it.</summary>
    public class SettelmentParam
    {
        public string icexchangecode { get; set; }
        public string icbooktype { get; set; }
        public string icfirmnumber { get; set; }
        public string icuseraction { get; set; }
        public string icgroupcode { get; set; }
        /// <summary>
        /// A long. Copying it into an int member such as ShortageAllocation.nVallan fails or
        /// overflows above int.MaxValue unless the conversion checks the range.
        /// </summary>
        public long invallan { get; set; }
        public long insettlevallan { get; set; }
        /// <summary>
        /// idopdate through idpayoutdatef are text rather than DateTime, so the caller sets their
        /// format and they need parsing before comparison.
        /// </summary>
        public string idopdate { get; set; }
        public string idcldate { get; set; }
        public string idpayindates { get; set; }
        public string idpayoutdates { get; set; }
        public string idpayindatef { get; set; }
        public string idpayoutdatef { get; set; }
        public string icsetasdefault { get; set; }
        public string icfinancialyear { get; set; }
        public string ClearingExchange { get; set; }
        public string ClearingBooktype { get; set; }
        public string ClearingBooktypecode { get; set; }
        public string Clearvallan { get; set; }
    }
}
