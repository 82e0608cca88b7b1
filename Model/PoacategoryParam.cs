/*
 * A plain parameter bag of report filters: a date range, client, branch and family code ranges,
 * int flags and two image byte arrays. It has no logic, so nothing checks that DSTARTDATE precedes
 * DENDDATE or that start codes sort before end codes.
 */
using System;

namespace Model
{
    /// <summary>PoacategoryParam: the values DAL and BLL set and read on it.</summary>
    public class PoacategoryParam
    {
        public string CREPORTTYPE { get; set; }
        public DateTime DSTARTDATE { get; set; }
        public DateTime DENDDATE { get; set; }
        public string CSTARTCLIENTCODE { get; set; }
        public string CENDCLIENTCODE { get; set; }
        public int NNRICLIENT { get; set; }
        public int CLASCLIENT { get; set; }
        public int CSEBIMTF { get; set; }
        public string CSTARTBRANCHCODE { get; set; }
        public string CENDBRANCHCODE { get; set; }
        public string CSTARTFAMILYCODE { get; set; }
        public string CENDFAMILYCODE { get; set; }
        public string CSPECIALMESSAGE { get; set; }
        /// <summary>
        /// PREPORTIMAGE and CMOBILEIMAGE are array references, so assigning one shares the caller's
        /// array rather than copying it.
        /// </summary>
        public byte[] PREPORTIMAGE { get; set; }
        public byte[] CMOBILEIMAGE { get; set; }
        public string iccategorycode { get; set; }
        public string icfirmnumber { get; set; }
        public string iccategoryname { get; set; }
        public string inmaxpoabenefit { get; set; }
        public string OptionTyp { get; set; }
    }
}
