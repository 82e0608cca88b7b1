/*
 * Holds a client's icclientdpid, icclientdpcode and icclientbenac, plus action, firm and terminal
 * strings, a set of cost figures, and NSDL and CDSL POA ids and codes, all as auto-properties.
 */
using System;

namespace Model
{
    /// <summary>ClientmasterSplitdpid: the values DAL and BLL set and read on it.</summary>
    public class ClientmasterSplitdpid
    {
        public string icclientcode { get; set; }
        public string icclientdpid { get; set; }
        public string icclientdpcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icuseraction { get; set; }
        public string iccterminal { get; set; }
        public string icclientbenac { get; set; }
        /// <summary>
        /// Each cost comes as a min and minper pair of doubles for dr, cr, pledge and unpledge,
        /// plus a single icholdingcost. Nothing here relates the two halves of a pair, and unset
        /// ones read as 0.
        /// </summary>
        public double icdrcostmin { get; set; }
        public double icdrcostminper { get; set; }
        public double iccrcostmin { get; set; }
        public double iccrcostminper { get; set; }
        public double icpledgecostmin { get; set; }
        public double icpledgecostminper { get; set; }
        public double icunpledgecostmin { get; set; }
        public double icunpledgecostminper { get; set; }
        public double icholdingcost { get; set; }
        public string icDpDeatil { get; set; }
        public string icnsdlpoaid { get; set; }
        public string icnsdlpoacode { get; set; }
        public string iccsdslpoaid { get; set; }
        public string iccdslpoacode { get; set; }
    }
}
