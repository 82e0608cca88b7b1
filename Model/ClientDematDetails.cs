/*
 * Gathers one record's codes, quantities, identifiers and address lines as public auto-properties
 * with no methods. It only carries values between the code that fills it and the code that reads
 * it. The long and double members default to 0, and the strings default to null.
 */
using System;
namespace Model
{
    public class ClientDematDetails
    {
        public string CCLIENTCODE { get; set; }
        public long NDEMATTYPE { get; set; }
        /// <summary>
        /// DTRANSFERDATE is a non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null, and readers would need to treat that value as empty.
        /// </summary>
        public DateTime DTRANSFERDATE { get; set; }
        public string CBOOKTYPE { get; set; }
        public long NSETTLEMENTNUMBER { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CDIRECTCLIENTCODE { get; set; }
        public string CDIRECTNAME { get; set; }
        public string CDPCODE { get; set; }
        public string CDPID { get; set; }
        public string CTRANSFERFLAG { get; set; }
        public long NSERIAL { get; set; }
        public string CRECDEPOSITORY { get; set; }
        public double NRECQTY { get; set; }
        public double NGIVQTY { get; set; }
        public string CDEMAT { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CGIVDEPOSITORY { get; set; }
        public string CTRFEGROUP { get; set; }
        public long NTRFVALLAN { get; set; }
        public string CPOOLTOOL { get; set; }
        public long NNEWTRANSACTION { get; set; }
        public long NORIGINATEDFROM { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCORRADDRESS1 { get; set; }
        public string CCORRADDRESS2 { get; set; }
        public string CCORRADDRESS3 { get; set; }
        public string CCITY1 { get; set; }
        /// <summary>
        /// NCORRPINCODE is a long, so any leading zeros in the source value are lost once it is
        /// stored.
        /// </summary>
        public long NCORRPINCODE { get; set; }
        public string CCORRCOUNTRY { get; set; }
        public string CCORRSTATE { get; set; }
    }
}
