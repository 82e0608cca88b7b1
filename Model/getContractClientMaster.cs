/*
 * Holds one record as settable properties and offers two ways to build it: an empty constructor
 * for filling members one by one, and a 37-argument constructor that assigns each v-prefixed
 * argument to the property of the same name. EXCHCODE, BOOKTYPE, TRDATE and Settlement are outside
 * that constructor and must be set afterwards. Nothing validates or transforms any value on the
 * way in.
 */
using System;

namespace Model
{
    public class getContractClientMaster
    {
        /// <summary>
        /// Leaves every property at its default: strings null, PERNR, TRADING_RIGHTS and
        /// CONTFILECHECKSUM 0, ECONFIRM_MODE false and TRDATE DateTime.MinValue.
        /// </summary>
        public getContractClientMaster()
        {
        }

        /// <summary>
        /// Arguments are positional and mostly consecutive strings, so swapping two of them, such
        /// as vFROM_ADD_2 and vFROM_ADD_3, still compiles and stores the values in the wrong
        /// members; named arguments guard against that. Assignment order has no effect because no
        /// setter has side effects.
        /// </summary>
        public getContractClientMaster(Int64 vPERNR, string vBRANCH, string vCL_TYPE, string vFROM_ADD_1, string vFROM_ADD_2, string vFROM_ADD_3, string vFROM_ADD_4, string vFROM_ADD_5, string vFROM_PIN_CODE, string vCTXT, byte vTRADING_RIGHTS,
            string vCLIENT2, string vCLIENT2_ADD1, string vCLIENT2_ADD2, string vCLIENT2_ADD3, string vCLIENT2_ADD4, string vCLIENT2_ADD5, string vCLIENT2_PIN_CODE,
            string vDEMAT, string vDEMAT_ADD1, string vDEMAT_ADD2, string vDEMAT_ADD3, string vDEMAT_ADD4, string vDEMAT_ADD5, string vDEMAT_PIN_CODE,
            string vCLIPAN, string vEMPCODE, string vCL_ECON_GRP, string vCLICKCODE, string vCLIENT1_ACCESS, string vCLIENT1_EMAIL, bool vECONFIRM_MODE,
            string vSEBI, string vINST_CODE_, string vCOD_REGION, string vCONTFILENAME, Int16 vCONTFILECHECKSUM)
        {
            PERNR = vPERNR;
            BRANCH = vBRANCH;
            CL_TYPE = vCL_TYPE;
            FROM_ADD_1 = vFROM_ADD_1;
            FROM_ADD_2 = vFROM_ADD_2;
            FROM_ADD_3 = vFROM_ADD_3;
            FROM_ADD_4 = vFROM_ADD_4;
            FROM_ADD_5 = vFROM_ADD_5;
            FROM_PIN_CODE = vFROM_PIN_CODE;
            CTXT = vCTXT;
            // byte, so it accepts only 0 to 255.
            TRADING_RIGHTS = vTRADING_RIGHTS;
            CLIENT2 = vCLIENT2;
            CLIENT2_ADD1 = vCLIENT2_ADD1;
            CLIENT2_ADD2 = vCLIENT2_ADD2;
            CLIENT2_ADD3 = vCLIENT2_ADD3;
            CLIENT2_ADD4 = vCLIENT2_ADD4;
            CLIENT2_ADD5 = vCLIENT2_ADD5;
            CLIENT2_PIN_CODE = vCLIENT2_PIN_CODE;
            DEMAT = vDEMAT;
            DEMAT_ADD1 = vDEMAT_ADD1;
            DEMAT_ADD2 = vDEMAT_ADD2;
            DEMAT_ADD3 = vDEMAT_ADD3;
            DEMAT_ADD4 = vDEMAT_ADD4;
            DEMAT_ADD5 = vDEMAT_ADD5;
            DEMAT_PIN_CODE = vDEMAT_PIN_CODE;
            CLIPAN = vCLIPAN;
            EMPCODE = vEMPCODE;
            CL_ECON_GRP = vCL_ECON_GRP;
            CLICKCODE = vCLICKCODE;
            CLIENT1_ACCESS = vCLIENT1_ACCESS;
            CLIENT1_EMAIL = vCLIENT1_EMAIL;
            ECONFIRM_MODE = vECONFIRM_MODE;
            SEBI = vSEBI;
            INST_CODE_ = vINST_CODE_;
            COD_REGION = vCOD_REGION;
            CONTFILENAME = vCONTFILENAME;
            // Int16, so the value must fit between -32768 and 32767 when the caller casts it in.
            CONTFILECHECKSUM = vCONTFILECHECKSUM;
        }

        public Int64 PERNR { get; set; }
        public string BRANCH { get; set; }
        public string CL_TYPE { get; set; }
        public string FROM_ADD_1 { get; set; }
        public string FROM_ADD_2 { get; set; }
        public string FROM_ADD_3 { get; set; }
        public string FROM_ADD_4 { get; set; }
        public string FROM_ADD_5 { get; set; }
        public string FROM_PIN_CODE { get; set; }
        public string CTXT { get; set; }
        public byte TRADING_RIGHTS { get; set; }
        public string CLIENT2 { get; set; }
        public string CLIENT2_ADD1 { get; set; }
        public string CLIENT2_ADD2 { get; set; }
        public string CLIENT2_ADD3 { get; set; }
        public string CLIENT2_ADD4 { get; set; }
        public string CLIENT2_ADD5 { get; set; }
        public string CLIENT2_PIN_CODE { get; set; }
        public string DEMAT { get; set; }
        public string DEMAT_ADD1 { get; set; }
        public string DEMAT_ADD2 { get; set; }
        public string DEMAT_ADD3 { get; set; }
        public string DEMAT_ADD4 { get; set; }
        public string DEMAT_ADD5 { get; set; }
        public string DEMAT_PIN_CODE { get; set; }
        public string CLIPAN { get; set; }
        public string EMPCODE { get; set; }
        public string CL_ECON_GRP { get; set; }
        public string CLICKCODE { get; set; }
        public string CLIENT1_ACCESS { get; set; }
        public string CLIENT1_EMAIL { get; set; }
        public bool ECONFIRM_MODE { get; set; }
        public string SEBI { get; set; }
        public string INST_CODE_ { get; set; }
        public string COD_REGION { get; set; }
        public string CONTFILENAME { get; set; }
        public Int16 CONTFILECHECKSUM { get; set; }
        /// <summary>
        /// Not covered by the full constructor; after it runs, these four still hold null, or
        /// DateTime.MinValue for TRDATE, until assigned.
        /// </summary>
        public string EXCHCODE { get; set; }
        public string BOOKTYPE { get; set; }
        /// <summary>
        /// Non-nullable, so an unset TRDATE cannot be told apart from one deliberately set to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime TRDATE { get; set; }
        public string Settlement { get; set; }
    }
}
