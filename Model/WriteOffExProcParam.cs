/*
 * Carries one run's inputs as thirty-eight flat properties: twenty-eight strings, five doubles and
 * five ints, with no defaults or checks of its own. Every id-prefixed date is a string, so its
 * format must match whatever parses it.
 */
using System;

namespace Model
{
    /// <summary>WriteOffExProcParam: the values DAL and BLL set and read on it.</summary>
    public class WriteOffExProcParam
    {
        public string tcOptionName { get; set; }
        public string icimportfile { get; set; }
        public string icfirmnumber { get; set; }
        public string icfinancialyear { get; set; }
        public string idjvdate { get; set; }
        public string icseriescode { get; set; }
        public string icaccountcode { get; set; }
        public string icexchangecode { get; set; }
        public string icfiledirectory { get; set; }
        public string icwriteofffile { get; set; }
        /// <summary>
        /// The four narration lines are separate strings rather than a list, so each is set and
        /// read on its own, and unset lines stay null.
        /// </summary>
        public string icnarrationline1 { get; set; }
        public string icnarrationline2 { get; set; }
        public string icnarrationline3 { get; set; }
        public string icnarrationline4 { get; set; }
        /// <summary>
        /// infilegeneration is a string, while the other in-prefixed fields are numeric.
        /// </summary>
        public string infilegeneration { get; set; }
        public string idendledgerdate { get; set; }
        public double inwriteoffamount { get; set; }
        /// <summary>
        /// inentirebranch, insinglecompany and inentireproduct are ints, each followed by a related
        /// code or selection field. The class itself does not enforce how such a pair is used
        /// together.
        /// </summary>
        public int inentirebranch { get; set; }
        public string icbranchcode { get; set; }
        public int insinglecompany { get; set; }
        public string iccompanyselected { get; set; }
        public int inentireproduct { get; set; }
        public int inproductcode { get; set; }
        public string idjournaldate { get; set; }
        public string idmarketratedate { get; set; }
        public string idstartpledgedate { get; set; }
        public string idendpledgedate { get; set; }
        public double inpledgerateperentry { get; set; }
        public double inpledgepercentage { get; set; }
        public double inunpledgerateperentry { get; set; }
        public double inunpledgepercentage { get; set; }
        public string icpledgedpcode { get; set; }
        public string icpledgedpid { get; set; }
        public string icCGST { get; set; }
        public string icSGST { get; set; }
        public string icIGST { get; set; }
        public string icUGST { get; set; }
        public int inApplyGST { get; set; }
    }
}
