/*
 * Holds a saved report layout keyed by NReportCode: its name, software type, status and default
 * flags, the layout content as bytes, and further string fields.
 */
using System;

namespace Model
{
    /// <summary>LayoutSC: the values DAL and BLL set and read on it.</summary>
    public class LayoutSC
    {
        public int NReportCode { get; set; }
        public string LayoutName { get; set; }
        public string cSoftwaretype { get; set; }
        public string gcDataString { get; set; }
        public string gcUserName { get; set; }
        public string gcPassWord { get; set; }
        public string Status { get; set; }
        public string LCDefault { get; set; }
        /// <summary>
        /// LayoutStream is null until assigned, so callers reading it must handle null.
        /// </summary>
        public byte[] LayoutStream { get; set; }
        public string IsDefault { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string Column1 { get; set; }
        public string Extrakey { get; set; }
        public string secexpiry { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// lenattribute is an int defaulting to 0.
        /// </summary>
        public int lenattribute { get; set; }
    }
}
