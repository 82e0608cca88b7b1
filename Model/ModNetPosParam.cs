/*
 * Groups the inputs for one position query as plain properties: a date, an int selector, filter
 * strings and three bool switches. None of them is validated here.
 */
using System;

namespace Model
{
    /// <summary>ModNetPosParam: the values DAL and BLL set and read on it.</summary>
    public class ModNetPosParam
    {
        /// <summary>
        /// Defaults to DateTime.MinValue if never assigned.
        /// </summary>
        public DateTime dtTrans { get; set; }
        public int tnAngleselection { get; set; }
        public string tcClientfilter { get; set; }
        public string tcScripfilter { get; set; }
        public string tcCashhavingfilter { get; set; }
        public string tcFohavingfilter { get; set; }
        public string tcCashTransactiontype { get; set; }
        public string tcFoTransactiontype { get; set; }
        public string tcCashsettlementfilter { get; set; }
        public string tcFosettlementfilter { get; set; }
        public string tcNotionalfilter { get; set; }
        /// <summary>
        /// Bools default to false, so an unset switch reads the same as an explicit false.
        /// </summary>
        public bool tlIncludebf { get; set; }
        public bool tlBrowsedata { get; set; }
        public bool tlOptionsatprevclose { get; set; }
    }
}
