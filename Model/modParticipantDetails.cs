/*
 * A flat record of one client's participant, exchange-user, brokerage and dealer or branch values,
 * each settable on its own with no checks.
 */
namespace Model
{
    public class modParticipantDetails
    {
        /// <summary>
        /// CTERMCODE and CTERMINALCODE are two separate properties, so setting one leaves the other
        /// null.
        /// </summary>
        public string CTERMCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CSUBFAMILY { get; set; }
        public string CDEALERCODE { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCERCODE { get; set; }
        public string CRELATIONSHIPCODE { get; set; }
        public string CUCCCLIENTCATEGORY { get; set; }
        public string CBSEPARTICIPANT { get; set; }
        public string CNSEPARTICIPANT { get; set; }
        public string CNSEFOPARTICIPANT { get; set; }
        public string CBSEFOPARTICIPANT { get; set; }
        public string CACCOUNTID { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CACTIVE { get; set; }
        /// <summary>
        /// NAUTOSQUAREOFFMODE is an int, so a row where it was never set reads 0, not null.
        /// </summary>
        public int NAUTOSQUAREOFFMODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CEXCHANGEUSERINFO { get; set; }
        public string CEXCHANGEUSERID { get; set; }
        public string CACTIVATION { get; set; }
        public string CTERMINALCODE { get; set; }
        /// <summary>
        /// NBLOCKAMOUNT and the three brokerage doubles below read 0 when never assigned, and that
        /// 0 cannot be told apart from an explicit 0.
        /// </summary>
        public double NBLOCKAMOUNT { get; set; }
        public string CSTATUS { get; set; }
        public double NFOBRK { get; set; }
        public double NCURBRK { get; set; }
        public double NCOBRK { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSYMBOL { get; set; }
        public string CSERIES { get; set; }
        public double NQUANTITY { get; set; }
        public string CINVCLIENTS { get; set; }
        /// <summary>
        /// The COLD and CNEW dealer and branch pairs are stored side by side, and nothing here
        /// copies a new value into its old counterpart.
        /// </summary>
        public string COLDDEALERCODE { get; set; }
        public string COLDBRCODE { get; set; }
        public string CNEWDEALERCODE { get; set; }
        public string CNEWBRCODE { get; set; }
    }
}
