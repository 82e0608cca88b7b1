/*
 * Carries the inputs for one terminal's brokerage setting as plain properties. Only incontractbrok
 * is numeric (a double), while infarcontractbrok is a string despite the same in prefix.
 */
using System;

namespace Model
{
    /// <summary>TerminalBrokerageParam: the values DAL and BLL set and read on it.</summary>
    public class TerminalBrokerageParam
    {
        public string icbrokcode { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string icuseraction { get; set; }
        public string icterminal { get; set; }
        public string icbrokdefault { get; set; }
        public double incontractbrok { get; set; }
        public string icbrokdetail { get; set; }
        public string icminbothside { get; set; }
        public string infarcontractbrok { get; set; }
    }
}
