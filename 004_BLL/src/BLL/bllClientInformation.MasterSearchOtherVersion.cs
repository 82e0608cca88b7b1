/*
 * Business-layer access to client master data for the master search window, plus duplicate checks
 * for DP code, Aadhaar, account and registration number. Most methods open their own
 * dalClientInformation in a using block, forward the arguments, and return the DAL result once the
 * object is disposed, so calls share no state and can run in any order. The one method with its
 * own logic takes the first client row from the customised DataSet lookup. It then builds one
 * display row per depository record, filling empty depository fields with display defaults such as
 * "-NA-" or "No".
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL
{
    public partial class bllClientInformation : BllDisposable
    {
        #region Client Information Master and its Detail Declarations
        /// <summary>
        /// The parameterless overload lets the DAL choose its own source, while the DataSet
        /// overload below passes the caller's data on to the DAL.
        /// </summary>
        public List<CLDetMasterSC> GetBasicMasterInfoForMasterSearchWindow()
        {
            List<CLDetMasterSC> objCLMaster;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                objCLMaster = objDB.GetBasicMasterInfoForMasterSearchWindow();

            }
            return objCLMaster;
        }


        public List<CLDetMasterSC> GetBasicMasterInfoForMasterSearchWindow(DataSet ds)
        {
            List<CLDetMasterSC> objCLMaster;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                objCLMaster = objDB.GetBasicMasterInfoForMasterSearchWindow(ds);

            }
            return objCLMaster;
        }
        public List<CLMasterSC> GetAllMstModules()
        {
            List<CLMasterSC> objCLMaster;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                objCLMaster = objDB.GetAllMstModules();

            }
            return objCLMaster;
        }
        public DataTable GetDetailsForEachClientForMasterSearch(CLDetMasterSC objClientDetail)
        {
            DataTable obDt;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                obDt = objDB.GetDetailsForEachClientForMasterSearch(objClientDetail);

            }
            return obDt;
        }

        public List<Model.CLDetMasterSC> GetClientListMasterSearch(Model.CLDetMasterSC objclient)
        {
            List<Model.CLDetMasterSC> obDt;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                obDt = objDB.GetClientListMasterSearch(objclient);

            }
            return obDt;
        }

        public List<Model.CLDetMasterSC> GetClientListMasterSearch_Customized(Model.CLDetMasterSC objclient)
        {
            List<Model.CLDetMasterSC> obDt;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                obDt = objDB.GetClientListMasterSearch_Customized(objclient);

            }
            return obDt;
        }
        #endregion

        /// <summary>
        /// These four checks return the DAL's integer unchanged; the business layer applies no rule
        /// of its own to the result.
        /// </summary>
        public int DPCode_Duplication_Validation_DAL(string strDPCode)
        {
            using (dalClientInformation objDB = new dalClientInformation())
                return objDB.DPCode_Duplication_Validation_DAL(strDPCode);
        }
        public int Aadhaar_Duplication_Validation_DAL(string Aadhaar)
        {
            using (dalClientInformation objDB = new dalClientInformation())
                return objDB.Aadhaar_Duplication_Validation_DAL(Aadhaar);
        }

        public int Account_Duplication_Validation_DAL(string Account)
        {
            using (dalClientInformation objDB = new dalClientInformation())
                return objDB.Account_Duplication_Validation_DAL(Account);
        }

        public int CheckReg_no_Id_IfAlreadyCreated(string Reg_no)
        {
            using (dalClientInformation objDB = new dalClientInformation())
                return objDB.CheckReg_no_Id_IfAlreadyCreated(Reg_no);
        }



        public List<CLDetMasterSC> GetBasicMasterInfoForMasterSearchWindow_Customised(DataSet ds)
        {
            List<CLDetMasterSC> objCLMaster;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                objCLMaster = objDB.GetBasicMasterInfoForMasterSearchWindow_Customised(ds);

            }
            return objCLMaster;
        }

        /// <summary>
        /// Combines client identity with depository details, returning one row per entry in
        /// lstDepository in the same order. An empty lstDepository gives an empty list, though the
        /// DAL lookup still runs. A null lstDepository throws a NullReferenceException.
        /// </summary>
        public List<CLDetMasterSC> GetBasicMasterInfoForMasterSearchWindow_Customised(DataSet ds, List<ModADMDpIdDepository> lstDepository)
        {
            List<CLDetMasterSC> objCLMaster = new List<CLDetMasterSC>();
            // The DataSet lookup runs once, before the loop, so every row built below copies the
            // same client data.
            List<CLDetMasterSC> lstClient = GetBasicMasterInfoForMasterSearchWindow_Customised(ds);

            lstDepository.ForEach(objDepositary =>
            {
                CLDetMasterSC obj = new CLDetMasterSC();
                // Only the first client row is used and any further rows are ignored. If
                // lstDepository has entries and this list is empty, the index throws
                // ArgumentOutOfRangeException.
                obj.Clientcode = lstClient[0].Clientcode;
                obj.Clientname = lstClient[0].Clientname;
                obj.BrCd = lstClient[0].BrCd;
                obj.ProdCd = objDepositary.NPRODCODE;
                obj.Code = lstClient[0].Code;

                // A null or empty code becomes "-NA-". A code made only of spaces passes this test
                // and trims to an empty string.
                obj.DPCode = (String.IsNullOrEmpty(objDepositary.CDPCODE)) ? "-NA-" : objDepositary.CDPCODE.Trim();
                obj.CDPCode = (String.IsNullOrEmpty(objDepositary.CDPCODE)) ? "-NA-" : objDepositary.CDPCODE.Trim();
                obj.DPID = (String.IsNullOrEmpty(objDepositary.CDPID)) ? "-NA-" : objDepositary.CDPID;
                // Empty yes/no flags default to "No", so the grid never shows a blank for them. A
                // filled value is copied unchanged.
                obj.cFirmBen = (String.IsNullOrEmpty(objDepositary.cFirmBen)) ? "No" : objDepositary.cFirmBen;
                obj.cDefault = (String.IsNullOrEmpty(objDepositary.cDefault)) ? "No" : objDepositary.cDefault;

                obj.cRestrict = (String.IsNullOrEmpty(objDepositary.CRESTRICTOUTGOING)) ? "No" : objDepositary.CRESTRICTOUTGOING;
                obj.cExchange = (String.IsNullOrEmpty(objDepositary.cExchange)) ? "-NA-" : objDepositary.cExchange;
                obj.cPOA = (String.IsNullOrEmpty(objDepositary.cPOA)) ? "No" : objDepositary.cPOA;
                obj.cPayoutstatusquo = (String.IsNullOrEmpty(objDepositary.cPayoutstatusquo)) ? "No Pending Pay-out" : objDepositary.cPayoutstatusquo;

                // Builds the combined label from the untrimmed code. Code "AB", ID "123", product
                // 5 gives "AB -123 - 5". With no code it gives "123 - 5". With no ID the product
                // is dropped, giving "AB -".
                obj.DPCodeandID = objDepositary.CDPCODE + (!String.IsNullOrWhiteSpace(objDepositary.CDPCODE) ? " -" : string.Empty) + objDepositary.CDPID + (!String.IsNullOrWhiteSpace(objDepositary.CDPID) ? " - " + objDepositary.NPRODCODE.ToString() : string.Empty);

                objCLMaster.Add(obj);
            });
            return objCLMaster;
        }

        /// <summary>
        /// Calls the parameterless DAL version, unlike the DataSet overload used by the
        /// per-depository method above.
        /// </summary>
        public List<CLDetMasterSC> GetBasicMasterInfoForMasterSearchWindow_Customised()
        {
            List<CLDetMasterSC> objCLMaster;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                objCLMaster = objDB.GetBasicMasterInfoForMasterSearchWindow_Customised();

            }
            return objCLMaster;
        }

        /// <summary>
        /// Returns the DAL's DataTable for the given client unchanged.
        /// </summary>
        public DataTable GetDetailsForEachClientForMasterSearch_Customized(CLDetMasterSC objClientDetail)
        {
            DataTable obDt;
            using (dalClientInformation objDB = new dalClientInformation())
            {
                obDt = objDB.GetDetailsForEachClientForMasterSearch_Customized(objClientDetail);

            }
            return obDt;
        }
    }
}
