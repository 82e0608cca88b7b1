/*
 * Holds one firm and user record as plain settable properties: contact strings, codes, two int
 * amounts and several DateTime members; nothing is validated, so e.g. cEMail or cPanno keep
 * whatever text is assigned.
 */
namespace Model
{
    public class FirmBehaviour
    {
        public string cFirmType { get; set; }
        public string cUsrType { get; set; }
        public string cUsrCode { get; set; }
        public string cFirmCode { get; set; }
        public string cName { get; set; }
        public string cAddr1 { get; set; }
        public string cAddr2 { get; set; }
        public string cAddr3 { get; set; }
        public string cCity { get; set; }
        public string cState { get; set; }
        public string cCountry { get; set; }
        public string cPostal { get; set; }
        public string cOFPhone { get; set; }
        public string cOFFax { get; set; }
        public string cResPhone { get; set; }
        public string cResFax { get; set; }
        public string cEMail { get; set; }
        public string cMobPhone { get; set; }
        public string cPager { get; set; }
        public string cPanno { get; set; }
        public string cslSrno { get; set; }
        public string cslTyp { get; set; }
        /// <summary>
        /// nslAmt and nBalAmt are int and hold whole numbers only, so a fractional amount has to be
        /// rounded or cast before it can be stored.
        /// </summary>
        public int nslAmt { get; set; }
        /// <summary>
        /// The DateTime members are non-nullable, so a missing date can only appear as a value such
        /// as DateTime.MinValue, their default.
        /// </summary>
        public System.DateTime dslFromDt { get; set; }
        public System.DateTime dslDueDt { get; set; }
        public string cslHeldBy { get; set; }
        public string cslRmks { get; set; }
        public System.DateTime dslDepDt { get; set; }
        public string cNewShareCode { get; set; }
        public string cBoardType { get; set; }
        public string cNonBoard { get; set; }
        public string cLoss { get; set; }
        public string cDftCore { get; set; }
        public string cDftRole { get; set; }
        /// <summary>
        /// cActStatus, cDebarred and cApplicable50ptParticipant are strings, so any text is
        /// accepted, not only a fixed set of values.
        /// </summary>
        public string cActStatus { get; set; }
        public int nBalAmt { get; set; }
        public System.DateTime dAppDt { get; set; }
        public System.DateTime dExpDt { get; set; }
        public string cOldCode { get; set; }
        public string cDftFirm { get; set; }
        public string cReleFirm { get; set; }
        public string cTermConId { get; set; }
        public string cApplicable50ptParticipant { get; set; }
        public string cDebarred { get; set; }
        public System.DateTime dDebarred { get; set; }
        public string cSponser { get; set; }
    }
}
