/*
 * Serves segment-closure lists, client lists, client password generation and e-mail lookups for
 * one user. The work goes either to the Opening business class or to procedure-call text run
 * through dalLDClassLibrary.LD_DataTable. The constructor initialises a connection on ldclasslib.
 * Each method passes that object down, reads gcErrormessage afterwards and throws when
 * ErrorHelper.HasError accepts it. GetSegmentClosureList, GetClientListTable, getEmailId and
 * getFromEmailId call DBConnection.Kill in a finally block; GenerateCliPwd does not. The list and
 * password methods first write an option-history entry whose text and id depend on OptionName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Data.OleDb;
using System.Data.Common;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using Ldcommon;
using Openingletter;

namespace DAL
{
   /// <summary>
   /// Per-user data access in which every method shares the single ldclasslib created in the
   /// constructor.
   /// </summary>
   public class dalSegmentClosure
    {

        private Database LDdatabase = null;
        ldclasslibrary ldclasslib = null;
        modUser currUser = null;
        string errormsg = null;

        public dalSegmentClosure(modUser currUser)
        {
            // ldclasslib is created before Initconnection receives it. The returned message stays
            // in a local and is not examined.
            ldclasslib = new ldclasslibrary();
            this.currUser = currUser;
            LDdatabase = DBHelper.GetDatabase(currUser);
            string returnerrormessage = DBConnection.Initconnection(currUser, ldclasslib, "");
        }

        /// <summary>
        /// Get Segment Closure list from SP
        /// </summary>
        /// <param name="tnEntireclient"></param>
        /// <param name="tcstartClient"></param>
        /// <param name="tcEndClient"></param>
        /// <param name="tnEntiredate"></param>
        /// <param name="tdStartClosedt"></param>
        /// <param name="tdEndClosedt"></param>
        /// <param name="tcExchfilter"></param>
        /// <param name="tcSegmentfilter"></param>
        /// <param name="OptionName"></param>
        /// <returns></returns>
        public DataTable GetSegmentClosureList(int tnEntireclient,
            string tcClientFilter,
            string tcstartClient,
            string tcEndClient,
            int tnEntiredate,
            DateTime tdStartClosedt,
            DateTime tdEndClosedt,
            string tcExchfilter,
            string tcSegmentfilter,bool tbAcclosure, string OptionName,string tcOptionType)
        {

            try
            {
                DataTable Listofclient = new DataTable();
                Opening BusSegclosure = new Opening();

                // Only the exact string "Segment Closure List" selects the list text, which
                // includes tcOptionType. Any other value, including null, gets the send text and a
                // different option id.
                if (OptionName == "Segment Closure List")
                {

                    // Both dates are formatted as two-digit day, two-digit month and four-digit
                    // year, separated by slashes.
                    string message = "Segment Closure List for Startdate : " + tdStartClosedt.ToString("dd/MM/yyyy") + " Enddate:" + tdEndClosedt.ToString("dd/MM/yyyy") + " and Optiontype : " + tcOptionType;

                    dalLDClassLibrary DalLdClassLib = new dalLDClassLibrary(this.currUser);
                    DalLdClassLib.OptionHistory(Global.LD_AD_SEGMENT_ID, message, 1898, "", "", "", 0, true);
                }
                else
                {
                    string message = "Segment Closure Send for Startdate : " + tdStartClosedt.ToString("dd/MM/yyyy") + " Enddate:" + tdEndClosedt.ToString("dd/MM/yyyy");
                    dalLDClassLibrary DalLdClassLib = new dalLDClassLibrary(this.currUser);
                    DalLdClassLib.OptionHistory(Global.LD_AD_SEGMENT_ID, message, 1900, "", "", "", 0, true);
                }

                // The history entry is written before this call, so a failure here still leaves
                // it. The filters and tbAcclosure go through unchanged.
                Listofclient = BusSegclosure.getClosingclients(ldclasslib,tnEntireclient, tcClientFilter, tcstartClient, tcEndClient, tnEntiredate,
                tdStartClosedt, tdEndClosedt, tcExchfilter, tcSegmentfilter, tbAcclosure);
                // The business layer signals errors only through gcErrormessage; HasError decides
                // whether the method throws.
                errormsg = ldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }

                return Listofclient;
            }
            finally
            {
                // Closes the constructor's connection whether the method returns or throws.
                DBConnection.Kill(ldclasslib);
            }
        }

        /// <summary>
        /// Calls Segment Closure BAL to get list of clients
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        /// <returns>List of clients (DataTable)</returns>
        public DataTable GetClientListTable(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                Opening BusOpenLetter = new Opening();
                // Client list between StartDate and EndDate, with the same leading 1 and the same
                // error handling as GetSegmentClosureList.
                DataTable Listofclient = BusOpenLetter.getClientlisttable(1, ldclasslib, StartDate, EndDate);
                errormsg = ldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
                return Listofclient;
            }
            finally
            {
                DBConnection.Kill(ldclasslib);
            }
        }

        /// <summary>
        /// Calls Segment Closure BAL to Generate Account Password
        /// </summary>
        /// <param name="tnEntireclient"></param>
        /// <param name="tcStartclient"></param>
        /// <param name="tcEndclient"></param>
        /// <param name="tnTimeselection"></param>
        /// <param name="tdStartDate"></param>
        /// <param name="tdEndDate"></param>
        /// <param name="tnResetPwd"></param>
        /// <param name="tnCliCodeasPwd"></param>
        /// <param name="tcCliCodeSelection"></param>
        /// <param name="tnPwdLength"></param>
        /// <param name="tnLowercaseChar"></param>
        /// <param name="tnNumericChar"></param>
        /// <param name="tnUppercaseChar"></param>
        /// <param name="tnSpecialChar"></param>
        /// <param name="tcClientcodefilter"></param>
        /// <returns></returns>
        public DataTable GenerateCliPwd(Int32 tnEntireclient, String tcStartclient, String tcEndclient, Int32 tnTimeselection,
            DateTime tdStartDate, DateTime tdEndDate, Int32 tnResetPwd, Int32 tnCliCodeasPwd, String tcCliCodeSelection,
            Int32 tnPwdLength, Int32 tnLowercaseChar, Int32 tnNumericChar, Int32 tnUppercaseChar, Int32 tnSpecialChar,
            String tcClientcodefilter, String OptionName)
        {
            // There is no try/finally here, so DBConnection.Kill is not called on this path.
            DataTable getclientpwdlst = new DataTable();
            Opening BusOpenLetter = new Opening();


            // History is written only for these two OptionName values, both with the same option
            // id. Any other value skips history and still generates passwords.
            if (OptionName == "Segment Closure List")
            {

                string message = "Segment Closure List for Clients from " + tdStartDate.ToString("dd/MM/yyyy")
                    + " to " + tdEndDate.ToString("dd/MM/yyyy") + " ";
                dalLDClassLibrary DalLdClassLib = new dalLDClassLibrary(this.currUser);
                DalLdClassLib.OptionHistory(Global.LD_AD_SEGMENT_ID, message, 1451, "", "", "", 0, true);
            }
            else if (OptionName == "Download Client Password" )
            {

                string message = "Download Client Details From and To Date" + tdStartDate.ToString("dd/MM/yyyy") + " To  " + tdEndDate.ToString("dd/MM/yyyy") + " ";
                dalLDClassLibrary DalLdClassLib = new dalLDClassLibrary(this.currUser);
                DalLdClassLib.OptionHistory(Global.LD_AD_SEGMENT_ID, message, 1451, "", "", "", 0, true);
            }

            // The password rules go to the business layer as given, with no checks here: length,
            // the counts of lowercase, numeric, uppercase and special characters, and the reset
            // and client-code-as-password flags.
            getclientpwdlst = BusOpenLetter.generateclientpassword(ldclasslib, tnEntireclient, tcStartclient, tcEndclient, tnTimeselection,
                   tdStartDate, tdEndDate, tnResetPwd, tnCliCodeasPwd, tcCliCodeSelection, tnPwdLength, tnLowercaseChar
                 , tnNumericChar, tnUppercaseChar, tnSpecialChar, tcClientcodefilter);

            errormsg = ldclasslib.gcErrormessage;
            if (ErrorHelper.HasError(errormsg))
            {
                throw new Exception(errormsg);
            }
            return getclientpwdlst;
        }

        /// <summary>
        /// Function For Get Email Id For Sending Mail
        /// </summary>
        /// <param name="tcClientCode"></param>
        /// <returns></returns>
        public DataTable getEmailId(String tcClientCode)
        {
            // Builds procedure-call text for usp_GetApplicationEMailDetail from the firm number
            // and the given client code, and runs it on a new dalLDClassLibrary.
            DataTable tblAccountInfo = new DataTable();
            string tcSpName = string.Empty;
            string errormsg = string.Empty;
            try
            {
                tcSpName = "usp_GetApplicationEMailDetail";
                // Each value is placed inside single quotes after SqlText doubles any quote it
                // contains. For example, client code ab'c is sent as 'ab''c'.
                tcSpName = tcSpName + "  @Action = 'usp_GetApplicationEMailDetail'," + " ";
                tcSpName = tcSpName + "  @pnEntireAccount =0," + " ";
                tcSpName = tcSpName + "  @pcMasterUser ='" + SqlText(currUser.FirmNumber) + "'"
                    + " ";
                tcSpName = tcSpName + "  ,@pcClientCode ='" + SqlText(tcClientCode) + "'"
                    + " ";
                tblAccountInfo = new dalLDClassLibrary(this.currUser).LD_DataTable(tcSpName, true);
                errormsg = ldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
                // An empty or null result passes without error and is returned as is. Only a
                // present first row whose Email is empty or DBNull throws "Email Id is Blank".
                if (tblAccountInfo != null && tblAccountInfo.Rows.Count > 0)
                {
                    if (string.IsNullOrEmpty(tblAccountInfo.Rows[0]["Email"].ToString()))
                    {
                        errormsg = "Email Id is Blank";
                        if (ErrorHelper.HasError(errormsg))
                        {
                            throw new Exception(errormsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including the ones thrown above, is rethrown with its full
                // ToString text (type, message and stack trace) as the new message. If HasError
                // rejected that text, the method would fall through and return tblAccountInfo.
                errormsg = ex.ToString();
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclasslib);
            }
            return tblAccountInfo;
        }
        
        /// <summary>
        /// Function To Get Email Id From Settings 
        /// </summary>
        /// <param name="tcClientCode"></param>
        /// <returns></returns>
        public string getFromEmailId(String tcClientCode)
        {
            // Runs the same procedure as getEmailId, but passes the current user's UserName as the
            // client code, and returns FromEmailId from the first row.
            DataTable tblAccountInfo = new DataTable();
            string tcSpName = string.Empty;
            string FromEmailid = string.Empty;
            string errormsg = string.Empty;
            try
            {
                tcSpName = "usp_GetApplicationEMailDetail";
                tcSpName = tcSpName + "  @Action = 'usp_GetApplicationEMailDetail'," + " ";
                tcSpName = tcSpName + "  @pnEntireAccount =0," + " ";
                tcSpName = tcSpName + "  @pcMasterUser ='" + SqlText(currUser.FirmNumber) + "'"
                    + " ";
                tcSpName = tcSpName + "  ,@pcClientCode ='" + SqlText(currUser.UserName) + "'"
                    + " ";
                tblAccountInfo = new dalLDClassLibrary(this.currUser).LD_DataTable(tcSpName, true);
                errormsg = ldclasslib.gcErrormessage;
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
                // Unlike getEmailId, an empty result also throws here. A null table, zero rows, or
                // a null, DBNull or whitespace FromEmailId all lead to "From EmailId is Blank".
                if (tblAccountInfo != null && tblAccountInfo.Rows.Count > 0
                    && !string.IsNullOrWhiteSpace(Convert.ToString(tblAccountInfo.Rows[0]["FromEmailId"])))
                {
                    FromEmailid = tblAccountInfo.Rows[0]["FromEmailId"].ToString();
                }
                else
                {
                    errormsg = "From EmailId is Blank";
                    if (ErrorHelper.HasError(errormsg))
                    {
                        throw new Exception(errormsg);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the original exception's full ToString text as the message.
                errormsg = ex.ToString();
                if (ErrorHelper.HasError(errormsg))
                {
                    throw new Exception(errormsg);
                }
            }
            finally
            {
                DBConnection.Kill(ldclasslib);
            }
            // Holds the address on success; it is still empty only if the catch did not rethrow.
            return FromEmailid;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string. Each single quote is then doubled so
        /// the value can sit inside a quoted literal, so x'y becomes x''y.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
