/*
 * Gathers the settings and per-row values for a bank reconciliation file in one flat object with
 * no behaviour. Setting and result fields sit side by side, so one instance can carry both.
 */
namespace Model
{
    public class BankRecFileSC
    {
        public string NARRATION1 { get; set; }
        public string NARRATION2 { get; set; }
        public string NARRATION3 { get; set; }
        public string NARRATION4 { get; set; }
        public string CSERIESCODE { get; set; }
        public string CBANKCODE { get; set; }
        public string CEXCHCODE { get; set; }
        /// <summary>
        /// This is an int flag, so it is 0 until a caller sets it.
        /// </summary>
        public int NIGNORETHIRDPARTY { get; set; }
        public string CFILETYPE { get; set; }
        public string CBANKTYPE { get; set; }
        public int NPRODUCTCODE { get; set; }
        public string lcMainFileName { get; set; }
        /// <summary>
        /// The tn-prefixed members are ints and the tc-prefixed ones are strings. Unset ints read 0
        /// and unset strings read null.
        /// </summary>
        public int tnAccountnumberpluscode { get; set; }
        public int tnUsebanknarration { get; set; }
        public string tcReverseline1 { get; set; }
        public string tcReverseline2 { get; set; }
        public string tcReverseline3 { get; set; }
        public string tcReverseline4 { get; set; }
        public int tnPurpose { get; set; }
        public int tnMissingtransfer { get; set; }
        public string tcMissingtransfercode { get; set; }
        public int tnUsebackofficecode { get; set; }
        public string CENTRYID { get; set; }
        /// <summary>
        /// The voucher date is a string, not a DateTime, so the class accepts any text.
        /// </summary>
        public string DVOUCHERDATE { get; set; }
        public double NCRAMOUNT { get; set; }
        public string CDRAWEENAME { get; set; }
        public string CDRAWEEBANK { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CREASON { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CCHEQUENO { get; set; }
        public string CSF { get; set; }
        public string CACCOUNTNO { get; set; }
    }
}
