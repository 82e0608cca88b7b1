/*
 * Holds service settings as plain properties: three incoming numbers, a password and its
 * confirmation, three bool switches and four further strings.
 */
using System;

namespace Model
{
    /// <summary>WapServiceDetailsSC: the values DAL and BLL set and read on it.</summary>
    public class WapServiceDetailsSC
    {
        public string Incomingno1 { get; set; }
        public string Incomingno2 { get; set; }
        public string Incomingno3 { get; set; }
        public string Wappassword { get; set; }
        public string Wapconfirmpassword { get; set; }
        /// <summary>
        /// The three bool flags default to false, so a fresh instance has every switch off.
        /// </summary>
        public bool Csendstockprice { get; set; }
        public bool Cenablereports { get; set; }
        public bool EnableWapService { get; set; }
        public string MenuID { get; set; }
        public string ClientByPass { get; set; }
        public string AMCByPass { get; set; }
        public string Message { get; set; }
    }
}
