/*
 * Runs two stored procedures fed from one WriteOffExProcParam, and fetches a generated file from a
 * server. The constructor creates an ldclasslibrary helper and passes it, with the user, to
 * DBConnection.Initconnection; the download method later reads that same helper's gcErrormessage.
 * Each procedure call gets a Database for the user from DBHelper, binds fields of the parameter
 * object as inputs, executes, and returns "Success" or the exception message after logging it
 * through bllBase.FileWrite. Callers of those two methods detect failure by comparing the returned
 * string, while the download method signals failure by throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using Ldcommon;
using DAL;

namespace DAL
{
    /// <summary>
    /// Each instance holds one user and one ldclasslibrary helper from the constructor; objdb is a
    /// field reassigned at the start of every procedure call, so two calls on one instance share
    /// it.
    /// </summary>
    public class dalWriteOffBal
    {
        #region "Variable declaration"


        /// <summary>
        /// Set by DBHelper.GetDatabase at the start of each procedure call and null before the
        /// first one.
        /// </summary>
        Database objdb;
        /// <summary>
        /// Backing field for CurrUserObj; this is the user passed to DBConnection.Initconnection
        /// and DBHelper.GetDatabase.
        /// </summary>
        modUser currobj;

        #endregion "Variable declaration"'


        #region "Constructors"

        /// <summary>
        /// Initializes a new instance of the Class.
        /// </summary>
        /// <param name="vCurrUserObj"></param>
        public dalWriteOffBal(modUser vCurrUserObj)
        {
            // The helper must exist before Initconnection, which receives it; DowenloadDataServer
            // later uses this same instance.
            cls = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string strErr = DBConnection.Initconnection(CurrUserObj, cls, "");
        }

        #endregion "Constructors"

        #region "Public Properties"

        /// <summary>
        /// Plain wrapper over currobj with no extra logic; it supplies the user identity for every
        /// database call on this instance.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return currobj; }
            set { currobj = value; }
        }
        /// <summary>
        /// The null initializer runs before the constructor body, which then replaces it with a new
        /// helper.
        /// </summary>
        private ldclasslibrary cls = null;
        #endregion

        #region "Procedure calls"

        /// <summary>
        /// This procedure is used to execute the procedure for Write off.
        /// </summary>
        /// <param name="vGetWriteOffExProcExeParm"></param>
        /// <returns></returns>
        /// 
        public string ExProcWriteOff(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            string result = null;
            // Called outside the try, so an exception from DBHelper.GetDatabase reaches the caller
            // instead of becoming the returned message.
            objdb = DBHelper.GetDatabase(CurrUserObj);
            // Starts as null so the finally block can tell whether a command was created before a
            // failure.
            DbCommand objdbcmd = null;

            try
            {
                // Every parameter is input only, so the procedure hands nothing back to this
                // method; the date fields are bound with DbType.String and go in as text.
                objdbcmd = objdb.GetStoredProcCommand("pkg_approvals.Extractdata");


                objdb.AddInParameter(objdbcmd, "icfirmnumber", DbType.String, vGetWriteOffExProcExeParm.icfirmnumber);
                objdb.AddInParameter(objdbcmd, "icfinancialyear", DbType.String, vGetWriteOffExProcExeParm.icfinancialyear);
                objdb.AddInParameter(objdbcmd, "idjvdate", DbType.String, vGetWriteOffExProcExeParm.idjvdate);
                objdb.AddInParameter(objdbcmd, "idendledgerdate", DbType.String, vGetWriteOffExProcExeParm.idendledgerdate);
                // The amount is bound as Double, so a value such as 0.1 is carried as the nearest
                // binary double.
                objdb.AddInParameter(objdbcmd, "inwriteoffamount", DbType.Double, vGetWriteOffExProcExeParm.inwriteoffamount);
                objdb.AddInParameter(objdbcmd, "icseriescode", DbType.String, vGetWriteOffExProcExeParm.icseriescode);
                objdb.AddInParameter(objdbcmd, "icaccountcode", DbType.String, vGetWriteOffExProcExeParm.icaccountcode);
                objdb.AddInParameter(objdbcmd, "inentirebranch", DbType.Int32, vGetWriteOffExProcExeParm.inentirebranch);
                objdb.AddInParameter(objdbcmd, "icbranchcode", DbType.String, vGetWriteOffExProcExeParm.icbranchcode);
                objdb.AddInParameter(objdbcmd, "icexchangecode", DbType.String, vGetWriteOffExProcExeParm.icexchangecode);
                objdb.AddInParameter(objdbcmd, "insinglecompany", DbType.Int32, vGetWriteOffExProcExeParm.insinglecompany);
                objdb.AddInParameter(objdbcmd, "iccompanyselected", DbType.String, vGetWriteOffExProcExeParm.iccompanyselected);
                objdb.AddInParameter(objdbcmd, "inentireproduct", DbType.Int32, vGetWriteOffExProcExeParm.inentireproduct);
                objdb.AddInParameter(objdbcmd, "inproductcode", DbType.Int32, vGetWriteOffExProcExeParm.inproductcode);
                objdb.AddInParameter(objdbcmd, "icfiledirectory", DbType.String, vGetWriteOffExProcExeParm.icfiledirectory);
                objdb.AddInParameter(objdbcmd, "icwriteofffile", DbType.String, vGetWriteOffExProcExeParm.icwriteofffile);

                objdb.AddInParameter(objdbcmd, "icnarrationline1", DbType.String, vGetWriteOffExProcExeParm.icnarrationline1);
                objdb.AddInParameter(objdbcmd, "icnarrationline2", DbType.String, vGetWriteOffExProcExeParm.icnarrationline2);
                objdb.AddInParameter(objdbcmd, "icnarrationline3", DbType.String, vGetWriteOffExProcExeParm.icnarrationline3);
                objdb.AddInParameter(objdbcmd, "icnarrationline4", DbType.String, vGetWriteOffExProcExeParm.icnarrationline4);
                // Bound as Int32 here, while ExProcPldgeeCharges binds the same field as String.
                objdb.AddInParameter(objdbcmd, "infilegeneration", DbType.Int32, vGetWriteOffExProcExeParm.infilegeneration);

                // The row count is not used; any run that raises no exception yields "Success".
                int rowsAffected = objdb.ExecuteNonQuery(objdbcmd);
                result = "Success";
            }
            catch (Exception e)
            {
                // The message becomes the return value, so callers learn of the failure only by
                // checking for a string other than "Success".
                result = e.Message;
                // Logged under the key "WriteOffExProcParam" with message and stack trace; the
                // exception is not rethrown.
                bllBase.FileWrite("WriteOffExProcParam", e.Message + "\n" + e.StackTrace);
            }
            finally

            {
                // Only the command is disposed; the null check covers a failure before
                // GetStoredProcCommand returned.
                if (objdbcmd != null)
                    objdbcmd.Dispose();
            }
            // Either "Success" or the caught exception's message.
            return result;
        }

        /// <summary>
        /// This procedure is used to execute the procedure for Pledge.
        /// </summary>
        /// <param name="vGetWriteOffExProcExeParm"></param>
        /// <returns></returns>
        /// 
        public string ExProcPldgeeCharges(WriteOffExProcParam vGetWriteOffExProcExeParm)
        {
            string result = null;
            // As in ExProcWriteOff, GetDatabase runs outside the try, so its exceptions propagate.
            objdb = DBHelper.GetDatabase(CurrUserObj);
            DbCommand objdbcmd = null;

            try
            {
                // Binds a different subset of WriteOffExProcParam: journal, market-rate and pledge
                // date-range fields as strings, four pledge and unpledge rates as Double, and the
                // pledge depository fields. The amount and branch, company and product filters
                // used by ExProcWriteOff are not sent.
                objdbcmd = objdb.GetStoredProcCommand("pkg_Lsao.Extractpledgedata");
                objdb.AddInParameter(objdbcmd, "icfirmnumber", DbType.String, vGetWriteOffExProcExeParm.icfirmnumber);
                objdb.AddInParameter(objdbcmd, "icfinancialyear", DbType.String, vGetWriteOffExProcExeParm.icfinancialyear);
                objdb.AddInParameter(objdbcmd, "icfiledirectory", DbType.String, vGetWriteOffExProcExeParm.icfiledirectory);
                objdb.AddInParameter(objdbcmd, "icwriteofffile", DbType.String, vGetWriteOffExProcExeParm.icwriteofffile);

                objdb.AddInParameter(objdbcmd, "idjournaldate", DbType.String, vGetWriteOffExProcExeParm.idjournaldate);
                objdb.AddInParameter(objdbcmd, "idmarketratedate", DbType.String, vGetWriteOffExProcExeParm.idmarketratedate);
                objdb.AddInParameter(objdbcmd, "idstartpledgedate", DbType.String, vGetWriteOffExProcExeParm.idstartpledgedate);
                objdb.AddInParameter(objdbcmd, "idendpledgedate", DbType.String, vGetWriteOffExProcExeParm.idendpledgedate);
                objdb.AddInParameter(objdbcmd, "icexchangecode", DbType.String, vGetWriteOffExProcExeParm.icexchangecode);
                objdb.AddInParameter(objdbcmd, "icseriescode", DbType.String, vGetWriteOffExProcExeParm.icseriescode);
                objdb.AddInParameter(objdbcmd, "inpledgerateperentry", DbType.Double, vGetWriteOffExProcExeParm.inpledgerateperentry);
                objdb.AddInParameter(objdbcmd, "inpledgepercentage", DbType.Double, vGetWriteOffExProcExeParm.inpledgepercentage);
                objdb.AddInParameter(objdbcmd, "inunpledgerateperentry", DbType.Double, vGetWriteOffExProcExeParm.inunpledgerateperentry);
                objdb.AddInParameter(objdbcmd, "inunpledgepercentage", DbType.Double, vGetWriteOffExProcExeParm.inunpledgepercentage);
                objdb.AddInParameter(objdbcmd, "icaccountcode", DbType.String, vGetWriteOffExProcExeParm.icaccountcode);
                objdb.AddInParameter(objdbcmd, "icnarrationline1", DbType.String, vGetWriteOffExProcExeParm.icnarrationline1);
                objdb.AddInParameter(objdbcmd, "icnarrationline2", DbType.String, vGetWriteOffExProcExeParm.icnarrationline2);
                objdb.AddInParameter(objdbcmd, "icnarrationline3", DbType.String, vGetWriteOffExProcExeParm.icnarrationline3);
                objdb.AddInParameter(objdbcmd, "icnarrationline4", DbType.String, vGetWriteOffExProcExeParm.icnarrationline4);
                objdb.AddInParameter(objdbcmd, "icpledgedpcode", DbType.String, vGetWriteOffExProcExeParm.icpledgedpcode);
                objdb.AddInParameter(objdbcmd, "icpledgedpid", DbType.String, vGetWriteOffExProcExeParm.icpledgedpid);
                // Bound as DbType.String here, whereas ExProcWriteOff binds the same field as
                // Int32.
                objdb.AddInParameter(objdbcmd, "infilegeneration", DbType.String, vGetWriteOffExProcExeParm.infilegeneration);

                // Same contract as the write-off call: the row count is ignored and success means
                // no exception was raised.
                int rowsAffected = objdb.ExecuteNonQuery(objdbcmd);
                result = "Success";
            }
            catch (Exception e)
            {
                result = e.Message;
                // Logged under "PldgeeEx", which keeps this procedure's failures apart from the
                // write-off ones in the log.
                bllBase.FileWrite("PldgeeEx", e.Message + "\n" + e.StackTrace);
            }
            finally
            {
                if (objdbcmd != null)
                    objdbcmd.Dispose();
            }
            return result;
        }

        #endregion "Procedure calls"

        #region "Download The Writeoff Files From Server Proc calls"

        /// <summary>
        /// This procedure is used to Doenload The Writeoff Files From Server.
        /// </summary>
        /// <param name="tcWritefilename"></param>
        /// <returns></returns>

        public void DowenloadDataServer(string tcSourcefile, string tcFilename, string tcFilepath, string tcWritefilename)
        {
            // Of the four arguments only tcFilename and tcWritefilename reach Serverfiledownload;
            // the other two positions get empty strings, and tcSourcefile and tcFilepath are not
            // used.
            try
            {
                ftpservertransfer.WebRequestput.Serverfiledownload("", tcFilename, "", tcWritefilename, cls);

                // The download's outcome is read from the shared helper afterwards;
                // ErrorHelper.HasError decides whether that text counts as an error.
                string errormessage = cls.gcErrormessage;
                if (ErrorHelper.HasError(errormessage))
                    throw new Exception(errormessage);
            }
            catch (Exception ex)
            {
                // Rethrows as a new Exception carrying only the message, so the original exception
                // type and stack trace do not reach the caller.
                throw new Exception(ex.Message);
            }
        }
        #endregion "Download The Writeoff Files From Server Proc calls"

    }
}
