/*
 * Holds one statement row as a mix of independent strings, ints and decimals; AMOUNT and BALANCE
 * are strings while DETAMT, colamount and CLOBAL are decimals, and this class never keeps the text
 * and numeric forms in step.
 */
namespace Model
{
    public class FinancialStatementEntityAcczoom
    {
        /// <summary>
        /// SEQ and VNO are int and default to 0, so a reader cannot tell an unset row number from a
        /// real zero.
        /// </summary>
        public int SEQ { get; set; }
        public int VNO { get; set; }
        public string DATE { get; set; }
        public string VDT { get; set; }
        public string PARTICULAR { get; set; }
        public string DOC_NO { get; set; }
        public string DOCNUM { get; set; }
        public string SCRIP_CD { get; set; }
        public string AMOUNT { get; set; }
        public string BALANCE { get; set; }
        public string CHQNO { get; set; }
        public string CHQDT { get; set; }
        public string BANKDESC { get; set; }
        public string TRANSTYPE { get; set; }
        public string AVLQTY { get; set; }
        public string LCODE { get; set; }
        public string CDORD { get; set; }
        public decimal DETAMT { get; set; }
        public string V_TYPE { get; set; }
        public decimal coldeciamt { get; set; }
        public decimal colcreditamt { get; set; }
        public decimal colamount { get; set; }
        public int tnSalebuyvalue { get; set; }
        public decimal CLOBAL { get; set; }
        public decimal ingDebitamt { get; set; }
        public decimal ingCreditamt { get; set; }
        public decimal ingXdebitamt { get; set; }
        public string cAngledesc { get; set; }
        /// <summary>
        /// ingXcreditamt and ingXbalamt are int, unlike the decimal ingDebitamt, ingCreditamt and
        /// ingXdebitamt, so storing a decimal in them needs an explicit cast that drops the
        /// fractional part, e.g. 12.75m becomes 12.
        /// </summary>
        public int ingXcreditamt { get; set; }
        public int ingXbalamt { get; set; }
        public decimal etot { get; set; }
        public string compname { get; set; }
        public string Firmnumber { get; set; }
        public string Premcurr { get; set; }
        public string DLR_NAME { get; set; }
        public string dlr_serial_no { get; set; }
        public string dlr_serial_amt { get; set; }
        public string dlr_status { get; set; }
        public string dlr_code { get; set; }
        public string Expirydate { get; set; }
        public string TICKER { get; set; }
        public string PinCode { get; set; }
        public string EmailId { get; set; }
        public string FlatNo { get; set; }
        public string AddCont { get; set; }
        public string DateForDoc { get; set; }
        public string OtherBranchLogin { get; set; }
    }
}
