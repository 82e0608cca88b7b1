/*
 * Holds one jobbing brokerage setting: exchange, book type, brokerage code, validity date,
 * transaction and product numbers, and audit fields for user, creation time and IP address.
 */
using System;

namespace Model
{
    /// <summary>JobbingBrokSC: the values DAL and BLL set and read on it.</summary>
    public class JobbingBrokSC
    {
        public string Cexchange { get; set; }
        public string Cbooktypecode { get; set; }
        public string BrokCode { get; set; }
        /// <summary>
        /// Dtjobvalidupto is a non-nullable DateTime and reads as DateTime.MinValue until it is
        /// set.
        /// </summary>
        public DateTime Dtjobvalidupto { get; set; }
        public int NBroktransno { get; set; }
        public int NProductcode { get; set; }
        public string Sr_No { get; set; }
        public int CompCode { get; set; }
        public string Cmpg { get; set; }
        public string Tmpg { get; set; }
        public string Rmpg { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// CreatedOn is a string, not a DateTime, so it holds whatever text the caller assigns.
        /// </summary>
        public string CreatedOn { get; set; }
        public string IPAddress { get; set; }
        public string Rowid { get; set; }
        public string Cbooktype { get; set; }
        public string Cproddesc { get; set; }
    }
}
