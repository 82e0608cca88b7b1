/*
 * Holds one message row: exchange and scrip values, a token number with its parent token, client,
 * branch and relationship details, and sender and return messages, each with an image as bytes. It
 * also holds receipt and return dates, pending days and an edit flag.
 */
using System;

namespace Model
{
    /// <summary>RMClientResponse: the values DAL and BLL set and read on it.</summary>
    public class RMClientResponse
    {
        public string CEXCHCODE { get; set; }
        public string CSTKCODE { get; set; }
        public string CSYMBOL { get; set; }
        /// <summary>
        /// DNAVDATE and NNAVVALUE are strings, unlike the DateTime values DDATEOFRECEIPT and
        /// DRETURNDATE, so they are not parsed here.
        /// </summary>
        public string DNAVDATE { get; set; }
        public string CSERIES { get; set; }
        public string NNAVVALUE { get; set; }
        public string CISINCODE { get; set; }
        public string CRETURNMESSAGE { get; set; }
        public byte[] PRETURNIMAGE { get; set; }
        public int NTOKENNUMBER { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CSTATUS { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CRELATIONSHIPNAME { get; set; }
        public string CBRANCHNAME { get; set; }
        public string CRELATIONMOBILENO { get; set; }
        public int NPARENTTOKENNUMBER { get; set; }
        public string CSENDERMESSAGE { get; set; }
        public byte[] PSENDERIMAGE { get; set; }
        public DateTime DDATEOFRECEIPT { get; set; }
        public DateTime DRETURNDATE { get; set; }
        /// <summary>
        /// NPENDINGDAYS is stored as given, not computed from DDATEOFRECEIPT and DRETURNDATE.
        /// </summary>
        public int NPENDINGDAYS { get; set; }
        public bool VFEdit { get; set; }
    }
}
