/*
 * Holds one annexure row that pairs trade details with a breakdown of charges and their GST. Trade
 * fields such as client, scrip, order and trade numbers are set through properties. The charge
 * block can be filled in one call through the long positional constructor. The parameterless
 * constructor leaves every field at its default, so callers that assign by property name can
 * create an empty row and then fill it.
 */
namespace Model.MainReport
{
    public class CpmmonContractAnnexure
    {
        /// <summary>
        /// This is needed beside the positional constructor, because declaring that one removes the
        /// implicit parameterless constructor. Strings start null and numbers start at 0.
        /// </summary>
        public CpmmonContractAnnexure()
        {
        }

        /// <summary>
        /// Copies each argument into the property with the same name minus the leading v, in
        /// declared order, for the block from FAMILY_GROUP_CODE to INCOME_GST_RATE_AMT. Trade
        /// fields from CCLIENTCODE to MARKET are not touched and stay null or 0. Because almost
        /// every argument is a decimal, swapping two of them still compiles. For example, if a
        /// caller means INT_GST_RATE 18 and INT_GST 5 but passes 5 then 18, INT_GST_RATE becomes 5
        /// and INT_GST becomes 18.
        /// </summary>
        public CpmmonContractAnnexure(string vFAMILY_GROUP_CODE, string vINC_TYPE, decimal vINT, decimal vINT_RATE, decimal vINT_GST_RATE, decimal vINT_GST, string vNO_OF_DAYS,
            decimal vCLEARING_CHARGES, decimal vCLEAR_GST_RATE, decimal vCLEAR_GST, decimal vCDPDPCHARGES, decimal vCDPDP_GST_RATE, decimal vCDPDPCHARGES_GST,
            decimal vSEBISTAMPDUTY, decimal vSEBISTAMPDUTY_GST_RATE, decimal vSEBISTAMPDUTYCHARGE, decimal vSTT, decimal vSTT_GST_RATE, decimal vSTTCGST,
            decimal vQTY_SQ_OFF_CHARGE, decimal vQTY_SQ_OFF_CHARGE_GST_RATE, decimal vQTY_SQ_OFF_GST, decimal vINT_AMT, decimal vINT_RATE_AMT,
            decimal vINT_GST_RATE_AMT, decimal vINT_GST_AMT, decimal vCLAER_CHARGES_AMT, decimal vCLEAR_GST_RATE_AMT, decimal vCLEAR_GST_AMT,
            decimal vCDPDPCHARGES_AMT, decimal vCDPDP_GST_RATE_AMT, decimal vCDPDPCHARGES_GST_AMT, decimal vSEMIINTEGRATEDGSTRATE_AMT, decimal vCGST_AMT,
            decimal vIGST_AMT, decimal vSGST_AMT, decimal vSEBISTAMPDUTYCHARGE_AMT, decimal vSEBISTAMPDUTY_GST_RATE_AMT, decimal vSEBISTAMPDUTY_GST_AMT,
            decimal vSTT_AMT, decimal vSTT_GST_RATE_AMT, decimal vSTT_GST_AMT, decimal vQTY_SQ_OFF_CHARGE_AMT, decimal vQTY_SQ_OFF_CHARGE_GST_RATE_AMT,
            decimal vQTY_SQ_OFF_GST_AMT, decimal vINCOME_GST_RATE, decimal vINCOME_GST_RATE_AMT)
        {
            FAMILY_GROUP_CODE = vFAMILY_GROUP_CODE;
            INC_TYPE = vINC_TYPE;
            INT = vINT;
            INT_RATE = vINT_RATE;
            INT_GST_RATE = vINT_GST_RATE;
            INT_GST = vINT_GST;
            // NO_OF_DAYS is the one string in the charge block, so it takes text rather than a
            // number and is stored unparsed.
            NO_OF_DAYS = vNO_OF_DAYS;
            CLEARING_CHARGES = vCLEARING_CHARGES;
            CLEAR_GST_RATE = vCLEAR_GST_RATE;
            CLEAR_GST = vCLEAR_GST;
            CDPDPCHARGES = vCDPDPCHARGES;
            CDPDP_GST_RATE = vCDPDP_GST_RATE;
            CDPDPCHARGES_GST = vCDPDPCHARGES_GST;
            SEBISTAMPDUTY = vSEBISTAMPDUTY;
            SEBISTAMPDUTY_GST_RATE = vSEBISTAMPDUTY_GST_RATE;
            SEBISTAMPDUTYCHARGE = vSEBISTAMPDUTYCHARGE;
            STT = vSTT;
            STT_GST_RATE = vSTT_GST_RATE;
            STTCGST = vSTTCGST;
            QTY_SQ_OFF_CHARGE = vQTY_SQ_OFF_CHARGE;
            QTY_SQ_OFF_CHARGE_GST_RATE = vQTY_SQ_OFF_CHARGE_GST_RATE;
            QTY_SQ_OFF_GST = vQTY_SQ_OFF_GST;
            INT_AMT = vINT_AMT;
            INT_RATE_AMT = vINT_RATE_AMT;
            INT_GST_RATE_AMT = vINT_GST_RATE_AMT;
            INT_GST_AMT = vINT_GST_AMT;
            CLAER_CHARGES_AMT = vCLAER_CHARGES_AMT;
            CLEAR_GST_RATE_AMT = vCLEAR_GST_RATE_AMT;
            CLEAR_GST_AMT = vCLEAR_GST_AMT;
            CDPDPCHARGES_AMT = vCDPDPCHARGES_AMT;
            CDPDP_GST_RATE_AMT = vCDPDP_GST_RATE_AMT;
            CDPDPCHARGES_GST_AMT = vCDPDPCHARGES_GST_AMT;
            // SEMIINTEGRATEDGSTRATE_AMT, CGST_AMT, IGST_AMT and SGST_AMT have no unsuffixed
            // partners, unlike the other _AMT fields. The constructor sets them only from its
            // arguments, and no split or sum is computed.
            SEMIINTEGRATEDGSTRATE_AMT = vSEMIINTEGRATEDGSTRATE_AMT;
            CGST_AMT = vCGST_AMT;
            IGST_AMT = vIGST_AMT;
            SGST_AMT = vSGST_AMT;
            SEBISTAMPDUTYCHARGE_AMT = vSEBISTAMPDUTYCHARGE_AMT;
            SEBISTAMPDUTY_GST_RATE_AMT = vSEBISTAMPDUTY_GST_RATE_AMT;
            SEBISTAMPDUTY_GST_AMT = vSEBISTAMPDUTY_GST_AMT;
            STT_AMT = vSTT_AMT;
            STT_GST_RATE_AMT = vSTT_GST_RATE_AMT;
            STT_GST_AMT = vSTT_GST_AMT;
            QTY_SQ_OFF_CHARGE_AMT = vQTY_SQ_OFF_CHARGE_AMT;
            QTY_SQ_OFF_CHARGE_GST_RATE_AMT = vQTY_SQ_OFF_CHARGE_GST_RATE_AMT;
            QTY_SQ_OFF_GST_AMT = vQTY_SQ_OFF_GST_AMT;
            INCOME_GST_RATE = vINCOME_GST_RATE;
            INCOME_GST_RATE_AMT = vINCOME_GST_RATE_AMT;
        }

        /// <summary>
        /// Neither constructor sets the trade fields below, so they must be assigned one by one.
        /// </summary>
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        /// <summary>
        /// Trade numeric fields use double while the charge fields use decimal, so mixing them in
        /// arithmetic needs an explicit cast.
        /// </summary>
        public double NSTRIKEPRICE { get; set; }
        public string COPTIONTYPE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CEGROUP { get; set; }
        public double NVALLAN { get; set; }
        public string CORDERNUMBER { get; set; }
        public string CORDERTIME { get; set; }
        public string CTRADENUMBER { get; set; }
        public string TRADE_TIME { get; set; }
        public string CBUYSELL { get; set; }
        public double QUANTITY { get; set; }
        public double MARKET { get; set; }
        public string FAMILY_GROUP_CODE { get; set; }
        public string INC_TYPE { get; set; }
        public decimal INT { get; set; }
        public decimal INT_RATE { get; set; }
        public decimal INT_GST_RATE { get; set; }
        public decimal INT_GST { get; set; }
        public string NO_OF_DAYS { get; set; }
        public decimal CLEARING_CHARGES { get; set; }
        public decimal CLEAR_GST_RATE { get; set; }
        public decimal CLEAR_GST { get; set; }
        public decimal CDPDPCHARGES { get; set; }
        public decimal CDPDP_GST_RATE { get; set; }
        public decimal CDPDPCHARGES_GST { get; set; }
        public decimal SEBISTAMPDUTY { get; set; }
        public decimal SEBISTAMPDUTY_GST_RATE { get; set; }
        public decimal SEBISTAMPDUTYCHARGE { get; set; }
        public decimal STT { get; set; }
        public decimal STT_GST_RATE { get; set; }
        public decimal STTCGST { get; set; }
        public decimal QTY_SQ_OFF_CHARGE { get; set; }
        public decimal QTY_SQ_OFF_CHARGE_GST_RATE { get; set; }
        public decimal QTY_SQ_OFF_GST { get; set; }
        /// <summary>
        /// Each of these _AMT properties has a same-stem property above. The class keeps no link
        /// between the two, so updating one does not change the other.
        /// </summary>
        public decimal INT_AMT { get; set; }
        public decimal INT_RATE_AMT { get; set; }
        public decimal INT_GST_RATE_AMT { get; set; }
        public decimal INT_GST_AMT { get; set; }
        public decimal CLAER_CHARGES_AMT { get; set; }
        public decimal CLEAR_GST_RATE_AMT { get; set; }
        public decimal CLEAR_GST_AMT { get; set; }
        public decimal CDPDPCHARGES_AMT { get; set; }
        public decimal CDPDP_GST_RATE_AMT { get; set; }
        public decimal CDPDPCHARGES_GST_AMT { get; set; }
        public decimal SEMIINTEGRATEDGSTRATE_AMT { get; set; }
        public decimal CGST_AMT { get; set; }
        public decimal IGST_AMT { get; set; }
        public decimal SGST_AMT { get; set; }
        public decimal SEBISTAMPDUTYCHARGE_AMT { get; set; }
        public decimal SEBISTAMPDUTY_GST_RATE_AMT { get; set; }
        public decimal SEBISTAMPDUTY_GST_AMT { get; set; }
        public decimal STT_AMT { get; set; }
        public decimal STT_GST_RATE_AMT { get; set; }
        public decimal STT_GST_AMT { get; set; }
        public decimal QTY_SQ_OFF_CHARGE_AMT { get; set; }
        public decimal QTY_SQ_OFF_CHARGE_GST_RATE_AMT { get; set; }
        public decimal QTY_SQ_OFF_GST_AMT { get; set; }
        /// <summary>
        /// These are set by the last two constructor arguments, which come after the QTY_SQ_OFF
        /// amounts.
        /// </summary>
        public decimal INCOME_GST_RATE { get; set; }
        public decimal INCOME_GST_RATE_AMT { get; set; }
    }
}
