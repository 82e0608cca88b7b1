/*
 * Two non-nullable DateTimes and a code. Dates that are never assigned read DateTime.MinValue.
 */
using System;
namespace Model
{
    public class SettleDateSc
    {
        public DateTime DSTARTDATE { get; set; }
        public DateTime DENDDATE { get; set; }
        public string CBOOKTYPECODE { get; set; }
    }
}
