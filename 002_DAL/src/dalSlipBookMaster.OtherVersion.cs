/*
 * Maintains slip book records and fetches slip book details for the current user. The constructor
 * creates the shared library object gar and initialises the connection with it through
 * DBConnection.Initconnection. getslipbook passes the same object into the fetch, reads its error
 * message back and ends with DBConnection.Kill(gar). ExProcSlipBookMast instead resolves a
 * Database on every call and picks a stored procedure by the requested action. Both methods write
 * an OptionHistory entry first, with the same module name and token number.
 */
using System;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using AldeRia;
using System.Data;
using System.Data.Common;

namespace DAL
{
    public class dalSlipBookMaster
    {
        private Database con;
        /// <summary>
        /// Holds the last message read from gar by getslipbook.
        /// </summary>
        string gcErrorMessage;
        private modUser _CurrUserObj;
        /// <summary>
        /// Shared between construction and getslipbook, which reads gcErrormessage from it and
        /// passes it to DBConnection.Kill.
        /// </summary>
        Ldcommon.ldclasslibrary gar = null; 
        public dalSlipBookMaster(modUser vCurrUserObj)
        {
            gar = new Ldcommon.ldclasslibrary();
            CurrUserObj = vCurrUserObj;
            string Initcdsl = DBConnection.Initconnection(CurrUserObj, gar, "");
        }
        /// <summary>
        /// Private, so the user is set only through the constructor.
        /// </summary>
        private modUser CurrUserObj
        {
            get { return _CurrUserObj; }
            set { _CurrUserObj = value; }
        }

        /// <summary>
        /// Inserts or updates a slip book through Prc_clicrupdslipbookdetails, or removes one
        /// through Prc_cliDltExchgEntry. Returns the fixed text "1Records Successfully saved" after
        /// the procedure runs, or the exception message on failure; nothing is thrown.
        /// </summary>
        public String ExProcSlipBookMast(slipbookdetailsParam vGetProcslipbookdetailsParam , string UserAction)
        {
            String error = null;
          
            // The Database is resolved here on each call, not in the constructor, so con is set
            // only once this method runs.
            con = DBHelper.GetDatabase(CurrUserObj); 
            DbCommand cmd = null;
            try
            {
                // With icexchcode "X", icbooktype "B" and Delete, the text ends
                // "icexchcode=X,icbooktype=B,UserAction=Delete".
                string vcActionDetails = "Input Details for Prc_clicrupdslipbookdetails are icexchcode=" + vGetProcslipbookdetailsParam.icexchcode+ ",icbooktype=" + vGetProcslipbookdetailsParam.icbooktype +",UserAction="+UserAction;
                string vcModuleName = "Privalege Token Details";
                int vnTokenno = 57;
                dalLDClassLibrary dalldobj = new dalLDClassLibrary(CurrUserObj);
                dalldobj.OptionHistory(vcModuleName, vcActionDetails, vnTokenno, CurrUserObj.UserRole);

                // Insert and Update share one procedure and send twelve values; the action word
                // itself is not passed, only the parameter object's icuact value.
                if (UserAction == "Insert" || UserAction == "Update")
                {

                    cmd = con.GetStoredProcCommand("Prc_clicrupdslipbookdetails");
                    con.AddInParameter(cmd, "icfirmnumber", DbType.String, vGetProcslipbookdetailsParam.icfirmnumber);
                    con.AddInParameter(cmd, "icbooktype", DbType.String, vGetProcslipbookdetailsParam.icbooktype);
                    con.AddInParameter(cmd, "icslipbook", DbType.String, vGetProcslipbookdetailsParam.icslipbook);

                    con.AddInParameter(cmd, "inbooknumber", DbType.Int64, vGetProcslipbookdetailsParam.inbooknumber);
                    con.AddInParameter(cmd, "instartslipnumber", DbType.Int64, vGetProcslipbookdetailsParam.instartslipnumber);
                    con.AddInParameter(cmd, "inendslipnumber", DbType.Int64, vGetProcslipbookdetailsParam.inendslipnumber);
                    con.AddInParameter(cmd, "inentriesallowed", DbType.Int64, vGetProcslipbookdetailsParam.inentriesallowed);
                    con.AddInParameter(cmd, "inused", DbType.Int64, vGetProcslipbookdetailsParam.inused);
                    con.AddInParameter(cmd, "intotalpages", DbType.Int64, vGetProcslipbookdetailsParam.intotalpages);
                    con.AddInParameter(cmd, "icexchcode", DbType.String, vGetProcslipbookdetailsParam.icexchcode);
                    con.AddInParameter(cmd, "icuact", DbType.String, vGetProcslipbookdetailsParam.icuact);
                    con.AddInParameter(cmd, "icprefix", DbType.String, vGetProcslipbookdetailsParam.icprefix);
                }
                else if (UserAction == "Delete")
                {
                    // Delete sends only five key values: firm, book type, book number, slip book
                    // and exchange code.
                    cmd = con.GetStoredProcCommand("Prc_cliDltExchgEntry");
                    con.AddInParameter(cmd, "icfirmnumber", DbType.String, vGetProcslipbookdetailsParam.icfirmnumber);
                    con.AddInParameter(cmd, "icbooktype", DbType.String, vGetProcslipbookdetailsParam.icbooktype);
                    con.AddInParameter(cmd, "inbooknumber", DbType.Int64, vGetProcslipbookdetailsParam.inbooknumber);
                    con.AddInParameter(cmd, "icslipbook", DbType.String, vGetProcslipbookdetailsParam.icslipbook);
                    con.AddInParameter(cmd, "icexchcode", DbType.String, vGetProcslipbookdetailsParam.icexchcode);

                }

                int RecordsAffected = con.ExecuteNonQuery(cmd);
                // Reached only when ExecuteNonQuery does not throw; the affected-row count is not
                // checked.
                error = "1Records Successfully saved";

            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return error;
        }


        /// <summary>
        /// Get Slip Book Details
        /// </summary>
        /// <returns> Return DataTable</returns>
        public DataTable getslipbook(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring)
        {
            // Fetches slip book rows through a new ldclasslibrary object, passing the five
            // arguments unchanged together with gar. The fetch counts as successful only when
            // gar.gcErrormessage starts with "OK"; any other message is thrown as an Exception
            // carrying that text.
            try
            {
                string vcModuleName = "Privalege Token Details";
                string vcReason = "To fecth details for slip book master";
                int vnTokenno = 57;
                dalLDClassLibrary dalldObj = new dalLDClassLibrary(CurrUserObj);
                dalldObj.OptionHistory(vcModuleName, vcReason, vnTokenno, CurrUserObj.UserRole);
                DataTable _DSResult = new DataTable();
                // A fresh object runs the fetch, while gar, created in the constructor, carries
                // the connection state and the error message.
                ldclasslibrary PhyDematobj = new ldclasslibrary();
                _DSResult = PhyDematobj.getslipbook(tnAngleselection, tnDatasessionid, tcDbfalias, tcMainstring, tcSubstring,gar);
                gcErrorMessage = gar.gcErrormessage;
                if (gcErrorMessage.Substring(0, 2) != "OK")
                {
                    throw new Exception(gcErrorMessage);
                }
                return _DSResult;

            }
            finally
            {
                // Runs after both a return and a throw, so gar reaches DBConnection.Kill at the
                // end of every fetch.
                DBConnection.Kill(gar);
            }
        }


    }
}
