/*
 * Carries one REkyc request: document number, client, firm, FIBSACCT, PAN, mobile and email,
 * request type, date of birth, a photo as bytes, who e-signed and a read-only flag.
 */
using System;

namespace Model
{
    /// <summary>REkycSC: the values DAL and BLL set and read on it.</summary>
    public class REkycSC
    {
        public int NEKYCDOUCMENTNO { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CFIRMNUMBER { get; set; }
        public string FIBSACCT { get; set; }
        public string CPANNUMBER { get; set; }
        public string CMOBILENUMBER { get; set; }
        public string CEMAILADDRESS { get; set; }
        public string CREQUESTTYPE { get; set; }
        public string COL1 { get; set; }
        public DateTime dDATEOFBIRTH { get; set; }
        /// <summary>
        /// ClientPhoto is a byte array that stays null until assigned.
        /// </summary>
        public byte[] ClientPhoto { get; set; }
        public string CESIGNDONEBY { get; set; }
        public bool IsReadOnly { get; set; }
    }
}
