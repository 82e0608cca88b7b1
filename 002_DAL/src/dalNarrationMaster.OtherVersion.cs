/*
 * Handles narration and cheque bounce reason data for one user. The constructor stores the user
 * and initialises an ldclasslibrary through DBConnection.Initconnection. ChqbouncemasterQuiry logs
 * a view entry and returns SQL text over tblFileoptionhistory and the saved rows of Tblhonarration
 * for the firm, without running it. ExProcNarrtionMast is one write entry point where OptionName
 * picks Proc_NarrationMaster or ProcChqbounceMaster, each with its own parameter set and history
 * option number. It returns PASS or the exception message.
 */
using System;

namespace DAL
{
    public class dalNarrationMaster
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database gDb; // use this objet for execluting command
        string gcErrormessage;
        Model.modUser mCurrUserObj;
        Ldcommon.ldclasslibrary oObjldclasslibrary = null;
        #region "Constractors"

        public dalNarrationMaster(Model.modUser vCurrUserObj)
        {
            oObjldclasslibrary = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string str = DBConnection.Initconnection(CurrUserObj, oObjldclasslibrary);

        }

        private Model.modUser CurrUserObj
        {
            get { return this.mCurrUserObj; }
            set { this.mCurrUserObj = value; }
        }

        #endregion

        #region "Method ChqbouncemasterQuiry"

        public string ChqbouncemasterQuiry()
        {
            // History is written first, as action E under option 2288, before the query text is
            // assembled.
            new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SYSCONFIG", "Narration/Narration Code Query View Called", 2288, "E", "", "", 0);
            string QString = string.Empty;
            QString = "Select tblFileoptionhistory.optionname,";
            QString = QString + "Tblhonarration.icnarration1,";
            QString = QString + "Tblhonarration.saveorlive ";
            QString = QString + "from tblFileoptionhistory,Tblhonarration ";
            // The firm number is wrapped in single quotes, and only rows with saveorlive 'S' are
            // kept.
            QString = QString + "Where Tblhonarration.icFirmNumber= '"+this.CurrUserObj.FirmNumber+"' ";
            QString = QString + "And Tblhonarration.saveorlive='S' ";
            return QString;
        }
        #endregion

        #region "Method ExProcNarrtionMast"

        public string ExProcNarrtionMast(Model.NarrationParam vGetProcsNarrationMastParam, string UserAction, string OptionName)
        {
            string gReturnString = null;
             gDb = DBHelper.GetDatabase(this.CurrUserObj);
            System.Data.Common.DbCommand gDbCmd = null;
            try
            {
                // A, E or D enables the write path; OptionName must then match one of the two
                // exact labels below for a command to be built.
                if (UserAction == "A" | UserAction == "E" | UserAction == "D")
                {
                    if (OptionName == "Narration Master")
                    {
                        // The history action code is the first character of icuact, not
                        // UserAction; a null or empty icuact throws inside the try and comes back
                        // as the message. Narration writes log under option 58.
                        new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SYSCONFIG", "Narration Code : " + vGetProcsNarrationMastParam.icnarratcode + " _ "  + UserAction, 58, vGetProcsNarrationMastParam.icuact.Substring(0, 1), "", "", 0);
                        gDbCmd = gDb.GetStoredProcCommand("Proc_NarrationMaster");
                        gDb.AddInParameter(gDbCmd, "icFirmNumber", System.Data.DbType.String, vGetProcsNarrationMastParam.icfirmnumber);
                        gDb.AddInParameter(gDbCmd, "icNarratCode", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarratcode);
                        gDb.AddInParameter(gDbCmd, "icNarration1", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration1);
                        gDb.AddInParameter(gDbCmd, "icNarration2", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration2);
                        gDb.AddInParameter(gDbCmd, "icNarration3", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration3);
                        gDb.AddInParameter(gDbCmd, "icNarration4", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration4);
                        gDb.AddInParameter(gDbCmd, "icUact", System.Data.DbType.String, vGetProcsNarrationMastParam.icuact);
                        gDb.AddInParameter(gDbCmd, "icPurpose", System.Data.DbType.String, vGetProcsNarrationMastParam.icpurpose);
                    }
                    else if (OptionName == "Chq. Bounce Mast")
                    {
                        new dalLDClassLibrary(this.CurrUserObj).OptionHistory("SYSCONFIG", "Reason Name : " + vGetProcsNarrationMastParam.icreasonname + " _ " + UserAction, 2288, vGetProcsNarrationMastParam.icuact.Substring(0, 1), "", "", 0);
                        // The bounce-reason branch logs under option 2288. On top of the narration
                        // fields it binds financial year, the reason names, defaulter marking as
                        // Int16, charge amount as Double and posting account.
                        gDbCmd = gDb.GetStoredProcCommand("ProcChqbounceMaster");
                        gDb.AddInParameter(gDbCmd, "icFirmNumber", System.Data.DbType.String, vGetProcsNarrationMastParam.icfirmnumber);
                        gDb.AddInParameter(gDbCmd, "@icFinancialYear", System.Data.DbType.String, vGetProcsNarrationMastParam.icfinancialyear);
                        gDb.AddInParameter(gDbCmd, "@icReasonName", System.Data.DbType.String, vGetProcsNarrationMastParam.icreasonname);
                        gDb.AddInParameter(gDbCmd, "@icReasonShortName", System.Data.DbType.String, vGetProcsNarrationMastParam.icreasonshortname);
                        gDb.AddInParameter(gDbCmd, "icNarratCode", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarratcode);
                        gDb.AddInParameter(gDbCmd, "icNarration1", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration1);
                        gDb.AddInParameter(gDbCmd, "icNarration2", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration2);
                        gDb.AddInParameter(gDbCmd, "icNarration3", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration3);
                        gDb.AddInParameter(gDbCmd, "icNarration4", System.Data.DbType.String, vGetProcsNarrationMastParam.icnarration4);
                        gDb.AddInParameter(gDbCmd, "@inDefaulterMarking", System.Data.DbType.Int16, vGetProcsNarrationMastParam.indefaultermarking);
                        gDb.AddInParameter(gDbCmd, "@inChargeAmount", System.Data.DbType.Double, vGetProcsNarrationMastParam.inchargeamount);
                        gDb.AddInParameter(gDbCmd, "@icPostingAccount", System.Data.DbType.String, vGetProcsNarrationMastParam.icpostingaccount);
                        gDb.AddInParameter(gDbCmd, "icUact", System.Data.DbType.String, vGetProcsNarrationMastParam.icuact);
                    }
                }
                // Executes whichever command the branch above built; the row count is ignored and
                // success is reported as PASS.
                int dtQuery = gDb.ExecuteNonQuery(gDbCmd);
                gReturnString = "PASS";
            }
            catch (System.Exception ex)
            {
                // The exception text becomes the return value, so callers treat anything other
                // than PASS as a failure message.
                gReturnString = ex.Message; 
            }
            finally
            {
                if (gDbCmd != null)
                {
                    gDbCmd.Dispose();
                }
            }
            return gReturnString;
        }
        #endregion
    }




}
