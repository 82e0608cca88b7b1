/*
 * Holds one row of a client transfer request for verification: a selection flag, a token, client
 * and hierarchy fields, the amount requested and bank transfer details.
 */
using System;

namespace Model
{
    /// <summary>IntraCliVeri: the values the BLL sets and reads on it.</summary>
    public class IntraCliVeri
    {
        /// <summary>
        /// NSELECT is a bool, so a new instance starts unselected (false).
        /// </summary>
        public bool NSELECT { get; set; }
        public int NTOKEN { get; set; }
        public string CLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string CBRCODE { get; set; }
        public string CCEOHEAD { get; set; }
        public string CREGIONHEAD { get; set; }
        public string CRMCHEAD { get; set; }
        public string CSTATUS { get; set; }
        public string CSTOCKHEAD { get; set; }
        public double NAMOUNTREQ { get; set; }
        public string REQUESTEDBY { get; set; }
        public string MODEOFTRANSFER { get; set; }
        public string BANKACCOUNTNUMBER { get; set; }
        public string BankName { get; set; }
        public string IFSCCODE { get; set; }
        public string cBankCode { get; set; }
        /// <summary>
        /// dRequestDate is non-nullable and reads as DateTime.MinValue until it is assigned.
        /// </summary>
        public DateTime dRequestDate { get; set; }
    }
}
