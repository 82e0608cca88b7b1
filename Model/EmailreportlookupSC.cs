/*
 * Carries five settable values with no behaviour; if left unset, DSTARTDATE reads as
 * DateTime.MinValue and NINTERVALDAYS as zero.
 */
using System;

namespace Model
{
    public class EmailreportlookupSC
    {
        public string CREPORTCODE { get; set; }
        public string CREPORTNAME { get; set; }
        public string CEMAIL { get; set; }
        public DateTime DSTARTDATE { get; set; }
        public int NINTERVALDAYS { get; set; }
    }
}
