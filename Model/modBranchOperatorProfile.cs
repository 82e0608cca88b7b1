/*
 * Carries one operator's settings as public auto-properties: many string flags, several int
 * fields, and email and account strings. The class enforces nothing, so each flag is just a string
 * whose accepted values rest entirely with the code that reads it. Unset strings are null and
 * unset ints are 0.
 */
namespace Model
{
    /// <summary>modBranchOperatorProfile: the values the BLL sets and reads on it.</summary>
    public class modBranchOperatorProfile
    {
        public string COPERATOR { get; set; }
        public string CMARKCLIENTACTIVE { get; set; }
        public string CALLOWCLIENTBROKEDIT { get; set; }
        public string CALLOWNAMECHANGE { get; set; }
        public string CALLOWSUBBROKDETAILSCHANGE { get; set; }
        public string CALLOWDPCODEIDADD { get; set; }
        /// <summary>
        /// NSUBBROKERAGELEVEL is an int, so unlike the string flags around it, it reads 0 when
        /// unset.
        /// </summary>
        public int NSUBBROKERAGELEVEL { get; set; }
        public string CALLOWCHEQUEPRINTNAME { get; set; }
        public string CRESTRICTDERIVATIVESOPTION { get; set; }
        public string CALLOWBANKDETAILS { get; set; }
        public string CUCCCOMPULSORY { get; set; }
        /// <summary>
        /// CEMAILTO, CEMAILCC and CEMAILBC are single strings, and the class does not split or
        /// check them.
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
        public string CCASHBANKRECEIPTEDIT { get; set; }
        public string CCASHBANKRECEIPTDELETE { get; set; }
        public string CCASHBANKPAYMENTEDIT { get; set; }
        public string CCASHBANKPAYMENTDELETE { get; set; }
        public string CJOURNALEDIT { get; set; }
        public string CJOURNALDELETE { get; set; }
        /// <summary>
        /// NBILLDATEPRINT and NCONTRACTDAYPRINT are ints placed among string flags, with no range
        /// check.
        /// </summary>
        public int NBILLDATEPRINT { get; set; }
        public string CALLOWONLYUPTOCRBALANCE { get; set; }
        /// <summary>
        /// By name, the nine ints from here to NJOURNALDAYSDELETE form ADD/EDIT/DELETE triples, but
        /// no range or sign is checked, so negative values are accepted.
        /// </summary>
        public int NRECEIPTDAYSADD { get; set; }
        public int NRECEIPTDAYSEDIT { get; set; }
        public int NRECEIPTDAYSDELETE { get; set; }
        public int NPAYMENTDAYSADD { get; set; }
        public int NPAYMENTDAYSEDIT { get; set; }
        public int NPAYMENTDAYSDELETE { get; set; }
        public int NJOURNALDAYSADD { get; set; }
        public int NJOURNALDAYSEDIT { get; set; }
        public int NJOURNALDAYSDELETE { get; set; }
        public int NCONTRACTDAYPRINT { get; set; }
        public string CDISALLOWTHIRDPARTYCHEQUE { get; set; }
        public string CCASHBANKRECEIPTCHECKERMAKER { get; set; }
        public string CCASHBANKPAYMENTCHECKERMAKER { get; set; }
        public string CALLOWCLIENTMASTEREXCEL { get; set; }
        public string CDEMATPAYOUTSTATUSQUO { get; set; }
        public string CALLOWTRAVERSEINCLIENTMASTER { get; set; }
        public string CDEMATDPIDALLOWTOEDIT { get; set; }
        public string CALLOWSERIESACROSSBRANCH { get; set; }
        public string CCONTRACTPRINTOUT { get; set; }
        /// <summary>
        /// NUSEFIRSTBENACCOUNT and NUSESECBENACCOUNT are ints, while the exchange, code and id
        /// fields after each are strings; nothing here requires those strings to be set when the
        /// int is nonzero.
        /// </summary>
        public int NUSEFIRSTBENACCOUNT { get; set; }
        public string CBENFIRSTEXCHANGE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public int NUSESECBENACCOUNT { get; set; }
        public string CBENSECEXCHANGE { get; set; }
        public string CSECBENDPCODE { get; set; }
        public string CSECBENDPID { get; set; }
    }
}
