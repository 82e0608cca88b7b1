/*
 * Holds a record of charge values, descriptions, channel values and audit fields, all as strings,
 * with no parsing or validation in the class.
 */
using System;

namespace Model
{
    /// <summary>SABExtraChargesVal: the values DAL and BLL set and read on it.</summary>
    public class SABExtraChargesVal
    {
        /// <summary>
        /// Even numeric-looking values are strings, so callers must convert them before any
        /// arithmetic; an unset member is null.
        /// </summary>
        public string bcspirtvalue { get; set; }
        public string csspirtvalue { get; set; }
        public string Oth1spirtvalue { get; set; }
        public string Oth2spirtvalue { get; set; }
        public string bcsafevalue { get; set; }
        public string cssafevalue { get; set; }
        public string Oth1safevalue { get; set; }
        public string Oth2safevalue { get; set; }
        public string Others1 { get; set; }
        public string Others2 { get; set; }
        public string Others3 { get; set; }
        public string Additionalmargindes { get; set; }
        public string NIbtdiet { get; set; }
        public string NIbtWebportal { get; set; }
        public string NIbtmobile { get; set; }
        public string NIbtablet { get; set; }
        /// <summary>
        /// entrytime, Amendmenttime, createdate and changedate are strings too, so no date format
        /// or ordering is enforced here.
        /// </summary>
        public string entrytime { get; set; }
        public string Amendmenttime { get; set; }
        public string usertype { get; set; }
        public string userid { get; set; }
        public string locationcode { get; set; }
        public string companycode { get; set; }
        public string status { get; set; }
        public string createdby { get; set; }
        public string createdate { get; set; }
        public string changedby { get; set; }
        public string changedate { get; set; }
        /// <summary>
        /// recordno and ipaddress are unchecked strings like the rest.
        /// </summary>
        public string recordno { get; set; }
        public string ipaddress { get; set; }
    }
}
