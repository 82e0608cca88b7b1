/*
 * Holds one operator's settings as fifty-five string properties: permission flags, beneficiary
 * account details, email recipient lists and day limits. Even the N-prefixed counts and limits are
 * strings, so every value must be parsed or compared as text by the reader. Nothing here supplies
 * defaults, so any unset member is null.
 */
using System;

namespace Model
{
    /// <summary>BranchOperatorProfileParam: the values DAL and BLL set and read on it.</summary>
    public class BranchOperatorProfileParam
    {
        public string COPERATOR { get; set; }
        public string CMARKCLIENTACTIVE { get; set; }
        public string CALLOWCLIENTBROKEDIT { get; set; }
        public string CALLOWNAMECHANGE { get; set; }
        public string CALLOWSUBBROKDETAILSCHANGE { get; set; }
        public string CALLOWDPCODEIDADD { get; set; }
        /// <summary>
        /// NSUBBROKERAGELEVEL is a string, so it has to be parsed before it can be compared as a
        /// number.
        /// </summary>
        public string NSUBBROKERAGELEVEL { get; set; }
        public string CALLOWCHEQUEPRINTNAME { get; set; }
        public string CRESTRICTDERIVATIVESOPTION { get; set; }
        public string CALLOWBANKDETAILS { get; set; }
        public string CUCCCOMPULSORY { get; set; }
        /// <summary>
        /// NUSEFIRSTBENACCOUNT goes with the CBENFIRSTEXCHANGE, CBENDPCODE and CBENDPID members
        /// that follow; they are set independently.
        /// </summary>
        public string NUSEFIRSTBENACCOUNT { get; set; }
        public string CBENFIRSTEXCHANGE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        /// <summary>
        /// The second group mirrors the first with its own use flag, exchange, code and id strings.
        /// </summary>
        public string NUSESECBENACCOUNT { get; set; }
        public string CBENSECEXCHANGE { get; set; }
        public string CSECBENDPCODE { get; set; }
        public string CSECBENDPID { get; set; }
        /// <summary>
        /// CEMAILTO, CEMAILCC and CEMAILBC are single strings; any list format inside them is up to
        /// the caller.
        /// </summary>
        public string CEMAILTO { get; set; }
        public string CEMAILCC { get; set; }
        public string CEMAILBC { get; set; }
        public string CNEWCLIENTADDED { get; set; }
        public string CCLIENTSLABCHANGE { get; set; }
        public string CSAUDARATECHANGE { get; set; }
        public string CCLIENTCODECHANGE { get; set; }
        public string CDEMATTRANSFERFLAG { get; set; }
        public string CBENTOCLIENTID { get; set; }
        /// <summary>
        /// Edit and delete permissions are separate string members for receipts, payments and
        /// journals.
        /// </summary>
        public string CCASHBANKRECEIPTEDIT { get; set; }
        public string CCASHBANKRECEIPTDELETE { get; set; }
        public string CCASHBANKPAYMENTEDIT { get; set; }
        public string CCASHBANKPAYMENTDELETE { get; set; }
        public string CJOURNALEDIT { get; set; }
        public string CJOURNALDELETE { get; set; }
        public string NBILLDATEPRINT { get; set; }
        public string CALLOWONLYUPTOCRBALANCE { get; set; }
        /// <summary>
        /// Day limits are strings: a value such as "3" must be parsed to an int before any date
        /// arithmetic, and an unset limit is null, not 0.
        /// </summary>
        public string NRECEIPTDAYSADD { get; set; }
        public string NRECEIPTDAYSEDIT { get; set; }
        public string NRECEIPTDAYSDELETE { get; set; }
        public string NPAYMENTDAYSADD { get; set; }
        public string NPAYMENTDAYSEDIT { get; set; }
        public string NPAYMENTDAYSDELETE { get; set; }
        public string NJOURNALDAYSADD { get; set; }
        public string NJOURNALDAYSEDIT { get; set; }
        public string NJOURNALDAYSDELETE { get; set; }
        public string NCONTRACTDAYPRINT { get; set; }
        public string CDISALLOWTHIRDPARTYCHEQUE { get; set; }
        /// <summary>
        /// Maker-checker settings for receipts and payments are two separate string flags.
        /// </summary>
        public string CCASHBANKRECEIPTCHECKERMAKER { get; set; }
        public string CCASHBANKPAYMENTCHECKERMAKER { get; set; }
        public string CALLOWCLIENTMASTEREXCEL { get; set; }
        public string CDEMATPAYOUTSTATUSQUO { get; set; }
        public string CALLOWTRAVERSEINCLIENTMASTER { get; set; }
        public string CDEMATDPIDALLOWTOEDIT { get; set; }
        public string CALLOWSERIESACROSSBRANCH { get; set; }
        public string CCONTRACTPRINTOUT { get; set; }
    }
}
