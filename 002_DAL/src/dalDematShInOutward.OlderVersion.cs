/*
 * Wraps the Manualdemat dematdetails routines behind the manual demat inward and outward screens.
 * Each public method writes an option-history entry through dalLDClassLibrary, calls one
 * dematdetails method with the shared _LdLibrary, and then reads _LdLibrary.gcErrormessage to
 * decide whether to throw. The constructor has to run first, because it sets up the connection on
 * _LdLibrary that every call passes down. getDemattradesfordelete and setDemattradesfordelete call
 * DBConnection.Kill on that object in finally. No method here initialises the connection again, so
 * later calls on the same instance get whatever state Kill leaves.
 */
using System;
using System.Data;
using System.Data.Common;
using Manualdemat;
using Ldcommon;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace DAL
{
    public class dalDematShInOutward
    {
        Database db = null;
        /// <summary>
        /// Passed to every dalLDClassLibrary this class creates, so each history entry and
        /// clearance query runs for this user.
        /// </summary>
        Model.modUser CurrUserObj = null;
        /// <summary>
        /// Shared error channel: after each dematdetails or logging call, gcErrormessage holds the
        /// text that the HasError checks read.
        /// </summary>
        ldclasslibrary _LdLibrary = null;
        DbCommand scmd = null;

        /// <summary>
        /// The connection is set up once here on _LdLibrary. The methods that call DBConnection.Kill in
        /// a finally block act on this same object.
        /// </summary>
        public dalDematShInOutward(Model.modUser vCurrUserObj)
        {
            _LdLibrary = new ldclasslibrary();

            CurrUserObj = vCurrUserObj;
            string xResult = DBConnection.Initconnection(CurrUserObj, _LdLibrary, "");
            db = DBHelper.GetDatabase(CurrUserObj);
        }


     /// <summary>
     /// Writes option history 815 before the fetch, so the entry exists even when the fetch then
     /// throws. This method does not call Kill, so the connection stays as it was for the next
     /// call.
     /// </summary>
     public DataTable getClientlisttable(int clientcodeAngle, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcCashstring, string tcFostring, string tcBackend, String tcMainString = "")
     {
         dalLDClassLibrary logHist = new dalLDClassLibrary(CurrUserObj);

         string tcOption = AppLogConstants.OPTION_MANUAL_DEMAT;
         short tnOptionID = 815;

         logHist.OptionHistory(LogConstants.G_PROGRAMNAME, tcOption, tnOptionID, LogConstants.G_APPLICATIONNAME, "", "", 0, true);

         Manualdemat.dematdetails dmd = new Manualdemat.dematdetails();
         System.Data.DataTable dtClntlist = new System.Data.DataTable();
         string xResult = string.Empty;

         // A blank tcFostring falls back to tcCashstring, so a call with "  " sends the cash
         // string in both positions.
         dtClntlist = dmd.getClientlisttable(clientcodeAngle, tnDatasessionid, tcDbfalias, tcOrdercriteria, tcCashstring, string.IsNullOrWhiteSpace(tcFostring) ? tcCashstring : tcFostring, tcBackend, _LdLibrary,tcMainString);

         // dematdetails reports failure through _LdLibrary, not by throwing, so this check is what
         // turns a stored error into an exception.
         xResult = _LdLibrary.gcErrormessage;

         if (ErrorHelper.HasError(xResult))
         {
             throw new Exception(xResult);
         }

         return dtClntlist;
     }


        /// <summary>
        /// Option selects both the source and the log label. OPTION_DEMAT_IN uses the full filter
        /// set. Any other value reads pool-to-pool transfers and ignores tcMethod, tcTrantype and
        /// tcDepository. A null Option throws NullReferenceException before any query runs.
        /// </summary>
        public DataTable getDemattradesfordelete(int tnAngleselection, string tcDematsettlementfilter, DateTime tdStartdate,
                                    DateTime tdEnddate, string tcClientfilter, string tcScripfilter, String tcMethod, String tcTrantype, String tcDepository, string Option)
        {
            try
            {
                dematdetails dmd = new dematdetails();
                string xResult = string.Empty;
                string errmsg = string.Empty;

                DataTable dtTrades = new DataTable();

                string programString=string.Empty;
                short optionId = 0;

                if (Option.Equals(AppLogConstants.OPTION_DEMAT_IN))
                {
                    dtTrades = dmd.getDemattradesfordelete(tnAngleselection, tcDematsettlementfilter, _LdLibrary, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter, tcMethod, tcTrantype, tcDepository);
                    programString = AppLogConstants.OPTION_MANUAL_DEMAT_IN;
                    // Example: start date d, client filter "C1" and blank scrip filter give label
                    // + ":FromDt=d;ClStr=C1". tdEnddate never appears in the entry.
                    programString = programString + ":FromDt=" + tdStartdate.ToString(AppLogConstants.DATE_FORMAT) + (!string.IsNullOrWhiteSpace(tcClientfilter) ? ";ClStr=" + tcClientfilter : "") + (string.IsNullOrWhiteSpace(tcScripfilter) ? "" : ";ScripFilter=" + tcScripfilter);
                    optionId = 815;
                }
                else
                {
                   dtTrades = dmd.getPooltoPoolTransfer(tnAngleselection, tcDematsettlementfilter, _LdLibrary, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter);

                     // If Option matches neither constant, programString stays empty and optionId
                     // stays 0, and the history entry is still written with those values.
                     if (Option.Equals(AppLogConstants.OPTION_PTOP_TRANS))
                     {
                       programString = AppLogConstants.OPTION_MANUAL_DEMAT_PTP;
                       programString = programString + ":FromDt=" + tdStartdate.ToString(AppLogConstants.DATE_FORMAT) + (!string.IsNullOrWhiteSpace(tcClientfilter) ? ";ClStr=" + tcClientfilter : "") + (string.IsNullOrWhiteSpace(tcScripfilter) ? "" : ";ScripFilter=" + tcScripfilter);
                       optionId = 826;
                     }
                     else if (Option.Equals(AppLogConstants.OPTION_IMP_CONFIRM))
                     {
                         programString = AppLogConstants.OPTION_RECEIVING_FRM_BASE;
                         programString = programString + ":FromDt=" + tdStartdate.ToString(AppLogConstants.DATE_FORMAT) + (!string.IsNullOrWhiteSpace(tcClientfilter) ? ";ClStr=" + tcClientfilter : "") + (string.IsNullOrWhiteSpace(tcScripfilter) ? "" : ";ScripFilter=" + tcScripfilter);
                         optionId = 856;
                     }
                     
                }
                
                  // Logging happens after the fetch here, so the error check below also runs after
                  // OptionHistory has touched the shared library object.
                  dalLDClassLibrary logHist=new dalLDClassLibrary(CurrUserObj);
                  
                    logHist.OptionHistory(LogConstants.G_PROGRAMNAME, programString, optionId, LogConstants.G_APPLICATIONNAME, "", "", 0, true);

                  xResult = _LdLibrary.gcErrormessage;

                if (ErrorHelper.HasError(xResult))
                {
                    throw new Exception(xResult);
                }

                return dtTrades;
            }
            finally {
                // Runs on success and on any exception, so the constructor's connection is
                // released whichever way the method ends.
                DBConnection.Kill(_LdLibrary);
            }
        }    

        /// <summary>
        /// Only tcXmlFilename and tdExecutiondate reach the save. The transaction date, client and
        /// scrip feed only the history text. The error check comes after logging, so a failed save
        /// is still recorded before it throws. This method does not call Kill.
        /// </summary>
        public string SavePooltoPooltransfer(String tcXmlFilename, DateTime tdExecutiondate, DateTime tdTransactionDate, String tcClientCode, String tcScripCode, String tcOptionType)
        {
            string retValue = string.Empty;
            Manualdemat.dematdetails dmd = new Manualdemat.dematdetails();

            retValue = dmd.SavePooltoPooltransfer(_LdLibrary, tcXmlFilename, tdExecutiondate);
			
				     string programString = string.Empty;
				     int optionId=0;
				
				     // A tcOptionType other than the two constants leaves an empty label and
				     // optionId 0.
				     if (tcOptionType == AppLogConstants.OPTION_PTOP_TRANS)
				     {
				         optionId = 826;
				         programString = AppLogConstants.OPTION_MANUAL_DEMAT_PTP;
				     }
				     else if(tcOptionType==AppLogConstants.OPTION_IMP_CONFIRM)
				     {
				         optionId = 856;
				         programString = AppLogConstants.OPTION_RECEIVING_FRM_BASE;
				     }
					 
				
				 // Blank parts are dropped. Client "C1" and scrip "S1" give
				 // ":TrDt=d;ClStr=C1;ScCd=S1", while blank ones give only ":TrDt=d".
				 programString = programString + ":TrDt=" + tdTransactionDate.ToString(AppLogConstants.DATE_FORMAT) + (!string.IsNullOrWhiteSpace(tcClientCode) ? ";ClStr=" + tcClientCode : "") + (!string.IsNullOrWhiteSpace(tcScripCode) ? ";ScCd=" + tcScripCode : "");

				 dalLDClassLibrary logHist=new dalLDClassLibrary(CurrUserObj);
				  logHist.OptionHistory(LogConstants.G_PROGRAMNAME, programString, optionId, LogConstants.G_APPLICATIONNAME, "", "", 0, true);
            
            string errmsg = _LdLibrary.gcErrormessage;
            if (ErrorHelper.HasError(errmsg))
                throw new Exception(errmsg);
            
            return retValue;
        }

        /// <summary>
        /// Requires a security-clearance row before it processes the file. The return value is
        /// either error text or the delete result as "True" or "False". Errors after the delete are
        /// returned, not thrown.
        /// </summary>
        public string setDemattradesfordelete(String tcTradexmlfile, DateTime tdTransactionDate, String tcClientCode, String tcScripCode)
        {
            try
            {
                DataTable dt = new DataTable();
                String clientOption = Constants.G_CLNT_MARK_HOLDER_CODE;
                String depositoryname = Constants.NSDL;
                string xResult = string.Empty;
                string errmsg = string.Empty;

                // Security Clearance check to download the file
                 StringBuilder sbQry = new StringBuilder();
                 // The enum member is cast to int and placed in quotes as the first argument of
                 // the stored procedure.
                 sbQry.Append("exec ALDERIA_SELECTSQL '" + (int)AldeRia.CommonTables.LDTRXDUPLICATION + "' ");
                 sbQry.Append(",'LdDRemisserImpl<signed>.PoolIn'");
                 // Single quotes in the user name are doubled, so a name containing ' stays inside
                 // its SQL literal. The 45 matches the Function_Id quoted in the error text below.
                 sbQry.Append(String.Format(",'>= {0}', "+ 45 +""+ ",'>', '>', ''",(CurrUserObj.UserName ?? "").Replace("'", "''")));
                 sbQry.Append(String.Format(", '{0}', '{1}'", clientOption, depositoryname));
                  dalLDClassLibrary dalLdcl=new dalLDClassLibrary(CurrUserObj);
                 DataTable dtLDRequestClears = dalLdcl.LD_DataTable(sbQry.ToString(), true);

                xResult = _LdLibrary.gcErrormessage;

                if (ErrorHelper.HasError(xResult))
                {
                    throw new Exception(xResult);
                }

                // Either a null result or zero rows stops the operation, with a message telling
                // the user what clearance entry is missing.
                if (dtLDRequestClears == null || dtLDRequestClears.Rows.Count == 0)
                {
                    errmsg = "No Request for Clear added" + " in SECURITY_CLEARANCE for " + clientOption + " and " + Constants.NSDL +
                            ". Please contact DEMAT support. Details related to required Function as follows :(FID LdDRemisserImpl<signed> Function_Id 45 Operation_Type= > User_defined1 > User_Defined2 >";

                    throw new Exception(errmsg);
                }
                dematdetails clsdmd = new dematdetails();

                string temp = bllBase.getDownloadPath();

                // The download path and file name are joined with no separator added, so "dl\" +
                // "t.xml" becomes "dl\t.xml".
                bool bResult = clsdmd.setDemattradesfordelete(temp+tcTradexmlfile, _LdLibrary);
				
                String programString = AppLogConstants.OPTION_MANUAL_DEMAT_IN + ":TrDt=" + tdTransactionDate.ToString(AppLogConstants.DATE_FORMAT) + (!string.IsNullOrWhiteSpace(tcClientCode) ? ";ClStr=" + tcClientCode : "") + (!string.IsNullOrWhiteSpace(tcScripCode) ? ";ScCd=" + tcScripCode : "");
                short optionId=89;

                dalLDClassLibrary logHist=new dalLDClassLibrary(CurrUserObj);
				logHist.OptionHistory(LogConstants.G_PROGRAMNAME, programString, optionId, LogConstants.G_APPLICATIONNAME, "", "", 0, true);
                
                xResult = _LdLibrary.gcErrormessage;
                
                // Only the exact text "NONE" counts as success and is replaced by the boolean
                // result. Any other message is returned as it stands.
                if (xResult.Equals("NONE"))
                    xResult = bResult.ToString();

                return xResult;
            }
            finally
            {
                DBConnection.Kill(_LdLibrary);
            }
        }

        /// <summary>
        /// Logs option 127 before the fetch and passes 41 as the first argument to
        /// getPhysicalsharesfordelete. An empty or null result is treated as an error. This method
        /// does not call Kill.
        /// </summary>
        public DataTable getPhysicalSharesForDelete(string tcPhysicalsettlementfilter, DateTime tdStartdate, DateTime tdEnddate, string tcClientfilter, string tcScripfilter)
        {
            try
            {
                DataTable dt = new DataTable();
                dematdetails clsdmd = new dematdetails();
                string xResult = string.Empty;
                int option = 41;
                // Filters are always included, even when blank, so empty filters give
                // ";ClFilter=;ScFilter=".
                String programString =AppLogConstants.OPTION_MANUAL_IOSHARES_PHYSICAL +":FromDt="+ tdStartdate.ToString(AppLogConstants.DATE_FORMAT)+";ToDt="+ tdEnddate.ToString(AppLogConstants.DATE_FORMAT)+";ClFilter="+tcClientfilter +";ScFilter="+tcScripfilter;
                int optionId=127;
                dalLDClassLibrary logHist=new dalLDClassLibrary(CurrUserObj);
				logHist.OptionHistory(LogConstants.G_PROGRAMNAME, programString, optionId, LogConstants.G_APPLICATIONNAME, "", "", 0, true);
				
				dt = clsdmd.getPhysicalsharesfordelete(option, tcPhysicalsettlementfilter, _LdLibrary, tdStartdate, tdEnddate, tcClientfilter, tcScripfilter);
                xResult = _LdLibrary.gcErrormessage;

                if (ErrorHelper.HasError(xResult))
                {
                    throw new Exception(xResult);
                }
                if (dt == null || dt.Rows.Count == 0)
                {
                     xResult = "Timings To Download the Trade File Is Not Yet Completed";

                    throw new Exception(xResult);
                }

                return dt;
            }
            catch (Exception Ex)
            {
                // Every exception, including the empty-result one above, is replaced by a plain
                // Exception with only the message. The original type and stack trace are not kept.
                throw new Exception(Ex.Message.ToString());
            }

        }
        /// <summary>
        /// Logs first, then passes tcTradexmlfile unchanged, with no download path in front as
        /// setDemattradesfordelete adds. It throws when gcErrormessage reports an error and does
        /// not call Kill.
        /// </summary>
        public bool setPhysicaltradesfordelete(String tcTradexmlfile, DateTime tdTransactionDate, String tcClientCode, String tcScripCode)
        {
            bool bResult = false;
			
            try
            {
                dalLDClassLibrary logHist=new dalLDClassLibrary(CurrUserObj);
                String programString =AppLogConstants.OPTION_MANUAL_IOSHARES_PHYSICAL +":TrDt="+ tdTransactionDate.ToString(AppLogConstants.DATE_FORMAT)
                    +(!string.IsNullOrWhiteSpace(tcClientCode) ? ";ClStr=" + tcClientCode : "") + (!string.IsNullOrWhiteSpace(tcScripCode) ? ";ScCd=" + tcScripCode : "");
                short optionId=127;
            
                logHist.OptionHistory(LogConstants.G_PROGRAMNAME, programString, optionId, LogConstants.G_APPLICATIONNAME, "", "", 0, true);

                dematdetails clsdmd = new dematdetails();

                bResult = clsdmd.setPhysicaltradesfordelete(tcTradexmlfile, _LdLibrary);
                string retValue = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(retValue))
                    throw new Exception(retValue);


            }
            catch (Exception) { throw; }
            return bResult;
        }
    }


    public partial class dalInsertShareIOdetails
    {
        string xError = string.Empty;


    }
}
